/*
 * Keeps reusable, deactivated copies of a prefab so callers can switch one on instead of
 * instantiating a new one. Create builds a holder object, an inactive template copy of the prefab
 * and the initial copies, all kept across scene loads. GetObject activates the next inactive copy,
 * or adds a new one when all are busy. When a lifetime is set, a repeating maintenance call
 * switches off copies that have been active longer than that lifetime, and every scene load
 * switches off all active copies.
 */
using UnityEngine;
using System.Collections.Generic; 

public class GameObjectPool : MonoBehaviour 
{
    private GameObject prefab;
    private List<GameObjectPoolElement> objects;
    private float lifeTime;
    private int nextObjectIndex;

    public GameObject Prefab
    { 
        get { return prefab; }
    }
    
    public string PrefabName
    {
        get { return prefab.name; }
    }
    
    public static GameObjectPool Create(string poolName, GameObject prefab, float lifeTime, int poolSize)
    {
        GameObject go = new GameObject();
        GameObjectPool pool = go.AddComponent<GameObjectPool>();
        go.name = poolName;
        
        // The template is a deactivated copy, so the template itself never shows in the scene.
        GameObject newPrefab = (GameObject)Instantiate(prefab, prefab.transform.position, prefab.transform.rotation);
        
        // Depending on the prefab this may have to be done in concrete types.
        SetActiveRecurse(newPrefab.transform, false);
        newPrefab.name = prefab.name;			
        pool.Init(newPrefab, lifeTime, poolSize);

        GameObject.DontDestroyOnLoad(newPrefab);
        GameObject.DontDestroyOnLoad(go);
        
        return pool;
    }

    private void Init(GameObject prefab, float lifeTime, int poolSize)
    {
        objects = new List<GameObjectPoolElement>();
        this.prefab = prefab;
        this.lifeTime = lifeTime;
        nextObjectIndex = 0;
        for (int i = 0; i < poolSize; i++)
        {
            GameObject poolObject = (GameObject)Instantiate(prefab, new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity);

            // Depending on the prefab this may have to be done in concrete types.
            SetActiveRecurse(poolObject.transform, false);
            // Names count from 1: a prefab named Spark gives Spark1, Spark2 and so on.
            poolObject.name = prefab.name + (i+1).ToString();
            GameObject.DontDestroyOnLoad(poolObject);
            
            objects.Add(new GameObjectPoolElement());
            objects[i].obj = poolObject;
            // -1 marks a copy that has never been handed out.
            objects[i].instantiateTime = -1.0f;
        }

        // Maintenance runs only with a positive lifetime, first after 2 seconds and then every 2
        // seconds.
        if (lifeTime > 0)
        {
            InvokeRepeating("OnPoolMaintenance", 2.0f, 2.0f);
        }
    }
    
    private static void SetActiveRecurse(Transform t, bool value)
    {
    	t.gameObject.active = value;
    	foreach (Transform child in t)
    	{
    		SetActiveRecurse(child, value);
    	}
    }

    public GameObject GetObject()
    {
        GameObject instantiatedObject = null;

        // Enable the next inactive object in the pool and return it.
        if (objects.Count > 0)
        {
            // Scans at most one full round from the cursor and advances it on each check, so
            // hand-outs rotate through the pool; with 3 copies, cursor 1, copy 1 active and copy 2
            // free, copy 2 is returned and the cursor ends at 0.
            for (int i = 0; i < objects.Count; i++)
            {
                int newObjectIndex = nextObjectIndex;
                nextObjectIndex = (nextObjectIndex + 1) % objects.Count;
                if (!objects[newObjectIndex].obj.active)
                {
                    instantiatedObject = objects[newObjectIndex].obj;
                    objects[newObjectIndex].instantiateTime = Time.time;
                    SetActiveRecurse(instantiatedObject.transform, true);
                    break;
                }
            }
        }

        // Otherwise, instantiate a new object.
        if (null == instantiatedObject)
        {
            // When every copy is busy or the pool is empty, the pool grows by one copy, which
            // maintenance and later scans then cover.
            GameObjectPoolElement newObjectElem = new GameObjectPoolElement();
            newObjectElem.obj = (GameObject)Instantiate(prefab, new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity);
            instantiatedObject = newObjectElem.obj;
            GameObject.DontDestroyOnLoad(instantiatedObject);
            SetActiveRecurse(instantiatedObject.transform, true);

            objects.Add(newObjectElem);
            newObjectElem.instantiateTime = Time.time;
        }

        return instantiatedObject;
    }
    
    /// <summary>
    /// Active copies are stopped and switched off on every scene load, so copies in use do not
    /// carry over into the new scene.
    /// </summary>
    private void OnLevelWasLoaded() 
    {
        // Need to deactivate objects to prevent Navigation.LoadLevel from leaking previous turned-on-instances.
        for (int i = 0; i < objects.Count; i++)
        {
            GameObject gameObject = objects[i].obj;
            if (gameObject.active)
            {
                AudioSource audio = gameObject.GetComponent<AudioSource>();
                if (null != audio)
                {
                    audio.Stop();
                }
                SetActiveRecurse(gameObject.transform, false);
            }
        }
    }
    
    private void OnPoolMaintenance()
    {
        foreach (GameObjectPoolElement el in objects)
        {
            if (null == el.obj)
            {
                Debug.LogError("Element was unexpectedly deleted in pool " + gameObject.name);
            }
            else if (el.instantiateTime + lifeTime < Time.time)
            {
                // A copy expires lifeTime seconds after its last hand-out; inactive copies,
                // including never-used ones at -1, are left as they are.
                if (el.obj.active)
                {
                    SetActiveRecurse(el.obj.transform, false);
                }
            }
        }
    }
}

/// <summary>
/// One pooled copy and the time GetObject last activated it.
/// </summary>
public class GameObjectPoolElement
{
	public GameObject obj;
	public float instantiateTime;
}
