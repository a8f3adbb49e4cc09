using UnityEngine;

/// <summary>
/// One bar of the multiplayer race's ranking: position, player name, score and level.
/// </summary>
public class MultiPlayerRankBar : MonoBehaviour
{
    public UILabel rankLabel;
    public UILabel nameLabel;
    public UILabel scoreLabel;
    public UILabel levelLabel;

    /// <summary>
    /// in_rankIndex counts from 0 for the first place, which is shown as "1".
    /// </summary>
    public void setDetails(int in_rankIndex, string in_name, string in_score, string in_level)
    {
        rankLabel.text = (in_rankIndex + 1).ToString();
        nameLabel.text = in_name;
        scoreLabel.text = in_score;
        levelLabel.text = in_level;
    }
}
