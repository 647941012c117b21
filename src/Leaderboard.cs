/*
 * Builds and shows a per-level leaderboard from generated entries plus the local player's row.
 * Reset fills lbls for every level with fixed entries and random scores, and sets the total and
 * online player counts. UpdateLeaderboardContent then rebuilds the rows for leaderboardindex,
 * calling UpdateContent once per row and using the saved level data for the player's row. The
 * previous and next handlers step leaderboardindex within the level range and rebuild.
 */
using UnityEngine;
using System.Collections.Generic;

using System.Linq;

/// <summary>
/// Serializable so these entries show in the Inspector.
/// </summary>
[System.Serializable]
public class LeaderboardItem
{
	public string id;//uid
	public string country;
	public float score;
	
	public LeaderboardItem(string _id, string _country,float _score)
	{
		id=_id;
		country=_country;
		score=_score;
	}
}

/// <summary>
/// Per level, lbList holds the top rows sorted by ascending score, and lbEndList holds the
/// candidates for the bottom row.
/// </summary>
[System.Serializable]
public class LeaderboardLevel
{
	public List<LeaderboardItem> lbList;
    public List<LeaderboardItem> lbEndList;
}

public class Leaderboard : MonoBehaviour
{		
	public GameObject uiLeaderboardContentPrefab;
	public GameObject uiTotalPlayer; //玩游戏的所有玩家人数
	public GameObject uiOnlinePlayer; //在排行榜界面的玩家
	public GameObject uiBtnPreviousLeaderboard,uiBtnNextLeaderboard;
	public GameObject uiLeaderboardIndexLabel;
	public int leaderboardindex=0;
	
	/// <summary>
	/// Vertical spacing between rows; row i sits at y = -50*i.
	/// </summary>
	float contentHeight=50;
	/// <summary>
	/// Multiplier from a best time to a displayed rank; it is also the center of the range used for
	/// the total player count.
	/// </summary>
	float playerRankPara=102;//计算排名数值系数
	int totalPlayerNum=0;
	
	public LeaderboardLevel[] lbls;
	public LevelDataSave lds;

	void Awake()
	{
		// These objects are looked up by name, and GameObject.Find only sees active objects, so
		// they must be active when Awake runs.
		uiTotalPlayer=GameObject.Find("TotalPlayer_Num");
		uiOnlinePlayer=GameObject.Find("OnlinePlayer_Num");
		uiBtnPreviousLeaderboard=GameObject.Find("ButtonPreviousLeaderboard");
		uiBtnNextLeaderboard=GameObject.Find("ButtonNextLeaderboard");
		uiLeaderboardIndexLabel=GameObject.Find("LeaderboardIndex");
		
		Reset();
	}
	
	void Start ()
	{
		UpdateLeaderboardContent();
	}
	
	void Update ()
	{
	}
	
	void Reset()
	{
		UnityEngine.Random.seed = System.DateTime.UtcNow.Second;
		
		// The total is 3599.99 times a random value in 97..107; for example, 102 gives 367198.
		totalPlayerNum=(int)(3599.99*(UnityEngine.Random.Range(playerRankPara-5,playerRankPara+5)));
		uiTotalPlayer.GetComponent<UILabel>().text=totalPlayerNum.ToString();	
		
		// The online count is 10% to 50% of the total, shown without decimals.
		uiOnlinePlayer.GetComponent<UILabel>().text=(totalPlayerNum*UnityEngine.Random.Range(0.1f,0.5f)).ToString("F0");
		
		lbls=new LeaderboardLevel[SystemData.totalLevelNumber];
		for(int i=0;i<lbls.Length;i++)
		{
			lbls[i]=new LeaderboardLevel();
			
			lbls[i].lbList=new List<LeaderboardItem>();
			lbls[i].lbEndList=new List<LeaderboardItem>();
			
			// Seeding with the level index makes each level's scores the same on every run; the
			// clock-based seed is restored after the loop.
			UnityEngine.Random.seed = i;
			
			lbls[i].lbList.Add(new LeaderboardItem("大螃蟹","China",UnityEngine.Random.Range(2f,5f)));
			lbls[i].lbList.Add(new LeaderboardItem("runner_200","USA",UnityEngine.Random.Range(2f,5f)));
			lbls[i].lbList.Add(new LeaderboardItem("たまご","Japan",UnityEngine.Random.Range(2f,5f)));
			lbls[i].lbList.Add(new LeaderboardItem("rollerx","Brazil",UnityEngine.Random.Range(2f,5f)));
			lbls[i].lbList.Add(new LeaderboardItem("qpz","France",UnityEngine.Random.Range(2f,5f)));
			
			lbls[i].lbList.Add(new LeaderboardItem("包子","China",UnityEngine.Random.Range(3f,5f)));
			lbls[i].lbList.Add(new LeaderboardItem("superman","USA",UnityEngine.Random.Range(3f,5f)));
			lbls[i].lbList.Add(new LeaderboardItem("下课铃声最美","China",UnityEngine.Random.Range(3f,5f)));
			lbls[i].lbList.Add(new LeaderboardItem("cube299","Australia",UnityEngine.Random.Range(3f,5f)));
			lbls[i].lbList.Add(new LeaderboardItem("eMarble","UK",UnityEngine.Random.Range(3f,5f)));
				
			lbls[i].lbList.Add(new LeaderboardItem("Sundrop","India",UnityEngine.Random.Range(4f,5f)));
			lbls[i].lbList.Add(new LeaderboardItem("Polarfox","Russia",UnityEngine.Random.Range(4f,5f)));
			lbls[i].lbList.Add(new LeaderboardItem("Ironman","USA",UnityEngine.Random.Range(4f,5f)));
			lbls[i].lbList.Add(new LeaderboardItem("Stonewave","Germany",UnityEngine.Random.Range(4f,5f)));
			lbls[i].lbList.Add(new LeaderboardItem("Maplerun","Italy",UnityEngine.Random.Range(4f,5f)));
			
			// Sorting in ascending order puts the smallest score at rank 1.
			lbls[i].lbList=lbls[i].lbList.OrderBy(a => a.score).ToList();
			
			lbls[i].lbEndList.Add(new LeaderboardItem("tilt007","India",UnityEngine.Random.Range(3500f,3599f)));	
			lbls[i].lbEndList.Add(new LeaderboardItem("Slowpoke","USA",UnityEngine.Random.Range(3500f,3599f)));
			lbls[i].lbEndList.Add(new LeaderboardItem("今天吃鸡","China",UnityEngine.Random.Range(3500f,3599f)));
			lbls[i].lbEndList.Add(new LeaderboardItem("就不告诉你","China",UnityEngine.Random.Range(3500f,3599f)));
			lbls[i].lbEndList.Add(new LeaderboardItem("kiwiball","New Zealand",UnityEngine.Random.Range(3500f,3599f)));
			lbls[i].lbEndList.Add(new LeaderboardItem("Pampasroll","Argentina",UnityEngine.Random.Range(3500f,3599f)));
			
			// After sorting, lbEndList[0] is the lowest of these scores, and it is the only one
			// displayed.
			lbls[i].lbEndList=lbls[i].lbEndList.OrderBy(a => a.score).ToList();
		}
		UnityEngine.Random.seed = System.DateTime.UtcNow.Second;

	}
	
	public void UpdateLeaderboardContent()
	{	
		// Old rows are removed before new ones are built; Destroy takes effect at the end of the
		// frame.
		foreach(Transform child in transform)
		{
			Destroy(child.gameObject);
		}
		
		lds=GameDataControl.gameData.levelDataSaveArray[leaderboardindex];
		
		// Rows 0 to 9 show the first ten lbList entries, and row 10 is a dotted separator.
		int i=0;
		for(;i<10;i++)
		{
			UpdateContent(i,true,false,false);
		}
		
		UpdateContent(i,false,false,false);
		i++;
		
		// A rank of -1 marks an unranked level. When ranked, the player is on row 11, then a
		// separator, then the last entry on row 13. When unranked, the last entry is on row 11 and
		// the player on row 12, with no second separator.
		if(lds.rank!=-1)
		{
			UpdateContent(i,true,false,true);
			i++;
			UpdateContent(i,false,false,false);
			i++;
			UpdateContent(i,true,true,false);
		}else{
			UpdateContent(i,true,true,false);
			i++;
			UpdateContent(i,true,false,true);
		}
	}
	
	/// <summary>
	/// Creates one row under this object at row index i. When result is false, the row is a
	/// separator. Otherwise player selects the local player's row, end selects the bottom entry,
	/// and if neither is set the row shows lbList[i]. Every call also refreshes the navigation
	/// buttons and the level title.
	/// </summary>
	void UpdateContent(int i,bool result,bool end,bool player)
	{
		GameObject item=Instantiate(uiLeaderboardContentPrefab,transform.position,Quaternion.identity) as GameObject;
		item.transform.parent=transform;
		item.transform.localScale=Vector3.one;
		item.transform.localPosition=new Vector3(0,-contentHeight*i,0);
		
		if(result)
		{
			if(!player)
			{
				if(!end)
				{
					item.transform.Find("0_Ranking").GetComponent<UILabel>().text=(i+1).ToString();
					// Indexes lbList by row, so i must stay below its 15 entries.
					item.transform.Find("1_ID").GetComponent<UILabel>().text=lbls[leaderboardindex].lbList[i].id;
					item.transform.Find("2_Country").GetComponent<UILabel>().text=lbls[leaderboardindex].lbList[i].country;
					item.transform.Find("3_Score").GetComponent<UILabel>().text=MyTools.TimeToStringMSC(lbls[leaderboardindex].lbList[i].score);	
				}else
				{
					// The bottom entry is ranked last, at the total player count.
					item.transform.Find("0_Ranking").GetComponent<UILabel>().text=totalPlayerNum.ToString();
					item.transform.Find("1_ID").GetComponent<UILabel>().text=lbls[leaderboardindex].lbEndList[0].id;
					item.transform.Find("2_Country").GetComponent<UILabel>().text=lbls[leaderboardindex].lbEndList[0].country;
					item.transform.Find("3_Score").GetComponent<UILabel>().text=MyTools.TimeToStringMSC(lbls[leaderboardindex].lbEndList[0].score);	
				}
			}
			else{
				// Rank is derived from the best time; for example, a best time of 10.5 gives 1071.
				int rank=(int)(lds.bestTime*playerRankPara);
				
				item.transform.Find("1_ID").GetComponent<UILabel>().text=GameDataControl.gameData.userData.id;
				item.transform.Find("2_Country").GetComponent<UILabel>().text=GameDataControl.gameData.userData.country;
				
				if(lds.rank==-1)
				{
					// When unranked, localized keys replace the rank and score text.
					UILocalize ul=item.transform.Find("0_Ranking").gameObject.AddComponent<UILocalize>();
					ul.SetKey("NoRanking");
				
					ul=item.transform.Find("3_Score").gameObject.AddComponent<UILocalize>();
					ul.SetKey("NotFinished");
				}else{
					item.transform.Find("0_Ranking").GetComponent<UILabel>().text=rank.ToString();
					item.transform.Find("3_Score").GetComponent<UILabel>().text=MyTools.TimeToStringMSC(lds.bestTime);	
				}
				
				// Highlights the player's row.
				item.GetComponentInChildren<UISprite>().color=new Color(1,0.57f,0);
			}
		}else
		{
			item.transform.Find("0_Ranking").gameObject.SetActive(false);
			item.transform.Find("1_ID").gameObject.SetActive(false);
			
			UILabel ul=item.transform.Find("2_Country").GetComponent<UILabel>();
			// The separator reuses the country label, centered, with the other columns hidden.
			ul.pivot=UIWidget.Pivot.Center;
			ul.transform.localPosition=Vector3.zero;
			ul.text="....................";
			
			item.transform.Find("3_Score").gameObject.SetActive(false);
		}
		
		// The previous button is hidden on the first level and the next button on the last.
		if(leaderboardindex==0)
		{
			uiBtnPreviousLeaderboard.SetActive(false);
			uiBtnNextLeaderboard.SetActive(true);
		}else if(leaderboardindex==SystemData.totalLevelNumber-1)
		{
			uiBtnPreviousLeaderboard.SetActive(true);
			uiBtnNextLeaderboard.SetActive(false);
		}else
		{
			uiBtnPreviousLeaderboard.SetActive(true);
			uiBtnNextLeaderboard.SetActive(true);
		}
		
		string s="LEVEL "+(leaderboardindex+1).ToString();
		// Language 0 uses a different title format; the localized level name is appended in either
		// case.
		if(GameDataControl.gameData.settingData.language==0)
		{
			s="第 "+(leaderboardindex+1).ToString()+" 关";
		}
		uiLeaderboardIndexLabel.GetComponent<UILabel>().text=s+"  "+Localization.instance.Get("LevelName_"+leaderboardindex);
	}
	
	public void OnPressPreviousLeaderboard()
	{
		// Clamped to the first level, so a press there just rebuilds the same board.
		leaderboardindex--;
		if(leaderboardindex<0)
		{
			leaderboardindex=0;
		}
		UpdateLeaderboardContent();
	}
	
	public void OnPressNextLeaderboard()
	{
		// Clamped to the last level in the same way.
		leaderboardindex++;
		if(leaderboardindex>SystemData.totalLevelNumber-1)
		{
			leaderboardindex=SystemData.totalLevelNumber-1;
		}
		UpdateLeaderboardContent();
	}
}
