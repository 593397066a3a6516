/// <summary>
/// One tutorial step: the side to take and whether the touch is held.
/// </summary>
[System.Serializable]
public class TutorialStepMarker
{
    public bool ToRight;
    public bool Hold;
}
