/*
 * At start, passes each direct child of "Menu Trees" to ShowMeshRecurse with both flags false,
 * then fades in music and starts the main menu song.
 */
using UnityEngine;

[System.Serializable]
public class IntroDirector : MonoBehaviour
{
	float curVolume;

	public virtual void Start ()
	{
		GameObject meshTreesObj = GameObject.Find("Menu Trees");
		for (int i = 0; i < meshTreesObj.transform.childCount; i++)
		{
			Transform child = meshTreesObj.transform.GetChild(i);
			MeshDirector.ShowMeshRecurse(child.gameObject, false, false);
		}

		MusicDirector musicDir = MusicDirector.Get();
		musicDir.FadeInMusic(4);
		musicDir.PlayMainMenuSong();
	}
}
