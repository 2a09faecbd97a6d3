/*
 * Names the comment entry and submission steps.
 */
using System;

[Serializable]
public enum SubmitState
{
    EnteringComment,
    Submitting
}
