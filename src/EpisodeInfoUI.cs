/*
 * Shows the star count and requirement for the episode at curruntEpisode, refreshed every frame.
 * An episodeMax entry of -1 leaves both number texts unchanged. The number and name come from
 * local text rows curruntEpisode and curruntEpisode + 10, so episode 2 reads rows 2 and 12.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using WELROFEN;

public class EpisodeInfoUI : MonoBehaviour {

    public int[] episodeMax;
    public int[] episodeValue;

    public int curruntEpisode = 0;
    public Text max;
    public Text value;
    public Text episodeNum;
    public Text episodeName;

    void Start () {
	
	}	

	void Update () {
        if (episodeMax[curruntEpisode] != -1) {
            max.text = episodeMax[curruntEpisode].ToString();
            value.text = episodeValue[curruntEpisode].ToString();
        }

        List<Hashtable> localTextDataInfo = DataContainer.localTextDataInfoTableList;
        episodeNum.text = localTextDataInfo[curruntEpisode]["episodeName"].ToString();
        episodeName.text = localTextDataInfo[curruntEpisode + 10]["episodeName"].ToString();
    }
    
}
