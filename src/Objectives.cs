/*
 * Picks and describes the current level from the shared index GameConstants.LEVEL_NO. Each level
 * has a child transform, an objective text and an integer sequence held in a MissionLevels object.
 * Awake fills the 15 titles. Start gathers the level children, builds the 15 sequences and shows
 * the current level's child. The getters and NextLevel read the same index, so it must lie in
 * 0..14 and below the child count. Titles are ready after Awake, but the sequences and children
 * only after Start.
 */
using UnityEngine;
using System.Collections;
using System;
public class Objectives : MonoBehaviour {
	/// <summary>
	/// Assigned nowhere in this class; any value comes from outside.
	/// </summary>
	public GameObject[] PickPoints;
	private MissionLevels[] missionArray;
	public ArrayList levelsArray;
	/// <summary>
	/// Index in this list equals the level number, so the order of the Add calls below matters.
	/// </summary>
	private ArrayList objectiveTitles;

	private void Awake()
	{
		objectiveTitles = new ArrayList();
		//Level Objective 0
		objectiveTitles.Add("Drive the vehicle to a certain destination.");
		//Level Objective 1
		objectiveTitles.Add("Pick up the passenger and drop the passenger to its \ndestination.");
		//Level Objective 2
		objectiveTitles.Add("Pick up the passenger refuel the taxi and drop\n\n the passenger to its destination.");
		//Level Objective 3
		objectiveTitles.Add("Pick up the passenger \n\ntake the passenger to the shopping mall.");
		//Level Objective 4 
		objectiveTitles.Add("Pick up the passenger, refuel the vehicle,\n\n drive passenger to shopping mall.");
		//Level Objective 5
		objectiveTitles.Add("Pick up the passenger and drop the passenger to the\n\n shopping mall, re fuel the taxi.");
		//Level Objective 6
		objectiveTitles.Add("Pick up the passenger from the shopping mall,\n\n re fuel the vehicle and drop the passenger\n\nto its destination.");
		//Level Objective 7
		objectiveTitles.Add("Pick up the passenger take the passenger to the shopping mall,\n\n re fuel the vehicle and drop the passenger to its destination.");
		//Level Objective 8
		objectiveTitles.Add("Pick up the passenger and drop the passenger\nto its destination,\n\n re fuel the taxi and pick the second passenger from\n shopping mall and drop the passenger to its destination.");
		//Level Objective 9
		objectiveTitles.Add("Re fuel the taxi, pick the passenger and then drop \n\nthe passenger to its destination.");
		//Level Objective 10
		objectiveTitles.Add("Drive to the workshop for maintenance and then \n\npick the passenger and drop the passenger\nto its destination.");
		//Level Objective 11
		objectiveTitles.Add ("Repair the taxi from workshop, re fuel the taxi,\n\npick the passenger and drop the passenger\nto its destination.");
		//Level Objective 12
		objectiveTitles.Add("Pick up the passenger and drop the passenger\nto the hospital.\n\nPick second passenger and take the passenger \nto the shopping mall.");
		//Level Objective 13
		objectiveTitles.Add("Pick up the passenger, re fuel the taxi and take \n the passenger to the shopping mall.\n\nTake the taxi to the workshop and then re fuel the \nvehicle.");
		//Level Objective 14
		objectiveTitles.Add("Pick up the passenger and drop the passenger to its \ndestination,\n\nre fuel the taxi and pick the second passenger and drop this \npassenger to the shopping mall, \n\npick up the third passenger drop this passenger\n to the hospital.");

	}
	// Use this for initialization
	void Start () {
		// Holds the child transforms in hierarchy order, so child i is level i.
		levelsArray = new ArrayList();
		for(int i = 0; i < transform.childCount; i++)
		{
			levelsArray.Add(transform.GetChild(i));
		}
	// Fifteen entries, matching the fifteen titles, one per level index.
	missionArray = new MissionLevels[15];
	for(int i=0;i<missionArray.Length;i++)
	{
		missionArray[i]=new MissionLevels();
	}

	// An exception here is only logged, and Start still goes on to show the level's child.
	try
	{
		// Each array is the level's sequence of integer codes, in order; codes repeat within a
		// level, for example 1 appears three times in level 14.
		missionArray[0].levelValues=new int[]{1};
		missionArray[1].levelValues=new int[]{1,2};
		missionArray[2].levelValues=new int[]{1,3,2};
		missionArray[3].levelValues=new int[]{1,5};
		missionArray[4].levelValues=new int[]{1,3,5};		
		missionArray[5].levelValues=new int[]{1,5,3};
		missionArray[6].levelValues=new int[]{1,3,2};
		missionArray[7].levelValues=new int[]{1,5,3,2};
		missionArray[8].levelValues=new int[]{1,2,3,1,2};
		missionArray[9].levelValues=new int[]{3,1,2};
		missionArray[10].levelValues=new int[]{4,1,2};
		missionArray[11].levelValues=new int[]{4,3,1,2};
		missionArray[12].levelValues=new int[]{1,6,1,5};
		missionArray[13].levelValues=new int[]{1,3,5,4,3};
		missionArray[14].levelValues=new int[]{1,2,3,1,5,1,6};

	}
	catch(Exception ex)
	{
		Debug.Log(ex.Message);
	}
		   
		// ArrayList stores objects, so a cast back to Transform is needed; a LEVEL_NO at or above
		// childCount throws here.
		Transform temp = (Transform)levelsArray[GameConstants.LEVEL_NO];	
		temp.gameObject.SetActive(true);
	}
	
	public void NextLevel()
	{
		// Only hides the current level's child; it neither changes LEVEL_NO nor activates another
		// child.
		Transform temp = (Transform)levelsArray[GameConstants.LEVEL_NO];	
		temp.gameObject.SetActive(false);
	}
	
	public string GetObjectiveTitle()
	{
		// Returns null instead of throwing if the entry is not a string, though every entry added
		// in Awake is.
		return objectiveTitles[GameConstants.LEVEL_NO] as string;
	}
	public int[] GetMissionValues()
	{
		// Throws NullReferenceException if called before Start has built missionArray.
		return missionArray[GameConstants.LEVEL_NO].GetValues();
	}
}
