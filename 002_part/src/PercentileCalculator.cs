/*
 * Maps a score to a top-percent value by scanning the thresholds in array order and returning the
 * percent of the first one the score reaches, or -1 if it reaches none.
 */
using UnityEngine;

public class PercentileCalculator : MonoBehaviour {

    public class PercentileInfo 
    {
        public int percent {get; set;}
        public int score {get; set;}
    }

    public static int GetTopPercentage(int score, PercentileInfo[] topPercentiles) {
        int numOfPercentiles = topPercentiles.Length;

        // The array must be ordered from highest threshold down: with {5%, 900} then {10%, 800}, a
        // score of 850 returns 10.
        for(int i=0; i<numOfPercentiles; i++) {
            PercentileInfo percentileInfo = topPercentiles[i];
            if(score >= percentileInfo.score) {
                return percentileInfo.percent;
            }
        }

        return -1;
    }
}
