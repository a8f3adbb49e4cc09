/*
 * ScriptableObject asset, created from the editor's asset menu, that lists the grades for the
 * lesson menu. Each grade carries a panel name, three panel colors and its videos, and each video
 * has a sprite plus video and scene names.
 */
using UnityEngine;

[CreateAssetMenu(fileName ="AnimatedLessonMenuData" , menuName = "Scriptable Object/Galrevia/AnimatedLessonMenuData")]
public class AnimatedLessonMenuData : ScriptableObject
{
    [SerializeField]
    public GradeInfo[] gradeList;
}

[System.Serializable]
public class GradeInfo
{
    public GameSetup.GameGrade gameGrade;
    public string panelName;
    public Color panelColor;
    public Color panelInnerColor;
    public Color panelThicknessColor;
    public VideoInfo[] videoInfoList;
}

[System.Serializable]
public class VideoInfo
{
    public Sprite sprite;
    public string videoName;
    public string sceneName;
}
