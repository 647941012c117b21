/*
 * Runs a weighted prize wheel whose outcome is drawn before each spin. Reset picks a prize index
 * and a target angle inside that cell's 45-degree sector. StartRotate sets running, and Update
 * then spins the pointer at falling speed, creeps it to the target and starts GetResult. GetResult
 * reports the reward and calls Reset for the next spin. A sound coroutine ticks once per cell
 * passed while running is true.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PrizeWheelCell  {
	public string reward;
	public float prob;
	
	public PrizeWheelCell (string reward, float prob) {
		this.reward = reward;
		this.prob = prob;
	}
}

public class PrizeWheel : MonoBehaviour {
	public AudioClip needleLoopClip;
	public Transform pointer;
	public GameObject uiBtnStartPrizeWheel;
	public GameObject fxPointer;
	public PrizeWheelCell[] prizeWheelCells;

	public bool avail = true;
	public bool running;
	public float rotateSpeedStart = 720;
	public float rotateSpeed = 720;
	public float rotateSpeedDecre;
	public int endIndex;
	public float angleMin;
	public float angleMax;
	public float angleEnd;
	
	void  Start() {
		Random.seed = System.DateTime.UtcNow.Second;
	    // The weights total 206, so cell 0 comes up about once in 206 spins and each weight-40
	    // cell about one time in five.
	    prizeWheelCells = new PrizeWheelCell[8];
	    prizeWheelCells[0] = new PrizeWheelCell("500", 1);
		prizeWheelCells[1] = new PrizeWheelCell("10", 40);
		prizeWheelCells[2] = new PrizeWheelCell("100", 20);
		prizeWheelCells[3] = new PrizeWheelCell("50", 40);
		prizeWheelCells[4] = new PrizeWheelCell("150", 15);
		prizeWheelCells[5] = new PrizeWheelCell("20", 40);
		prizeWheelCells[6] = new PrizeWheelCell("200", 10);
		prizeWheelCells[7] = new PrizeWheelCell("15", 40);

        Reset(true);    // init
	}

	private int RandomPrizeIndex() {
		float totalProb = 0;
		for (int i = 0; i < prizeWheelCells.Length; i++) {
			totalProb += prizeWheelCells[i].prob;
		}
		print("PrizeWheel: totalProb = " + totalProb);
		for (int i = 0; i < prizeWheelCells.Length; i++) {
			// Draws against the weight still remaining. Taking cell i with chance prob/remaining
			// gives each cell an overall chance of prob/total.
			float r = Random.Range(0, totalProb);
			if (r < prizeWheelCells[i].prob) {
				return i;
			}
			else {
				totalProb -= prizeWheelCells[i].prob;
			}
		}
		print("PrizeWheel: Can't get random prize index!");
		return 0;
	}
	
	// Update is called once per frame
	private void Update () {
        UpdatePointer();
	}
	
	private void UpdatePointer () {
		if (!running) {
			return;
		}
		
		// Fast phase: slows by rotateSpeedDecre until 36 degrees per second. From 720 at 72
		// degrees per second squared this takes about 9.5 seconds.
		if (rotateSpeed > 360.0f / 10) {
			rotateSpeed -= rotateSpeedDecre * Time.deltaTime;
			pointer.Rotate(0, 0, -rotateSpeed * Time.deltaTime);
		}
		else 
		{
			float angle = pointer.eulerAngles.z;
			// Slow phase: keeps turning, with speed floored at 0.5 degrees per second, until the
			// pointer is within 1.5 frame steps of angleEnd.
			if (Mathf.Abs(angle - angleEnd) > 1.5f * rotateSpeed * Time.deltaTime) {
				rotateSpeed -= 1 * Time.deltaTime;
				if (rotateSpeed <= 0.5f) {
					rotateSpeed = 0.5f;
				}
				pointer.Rotate(0, 0, -rotateSpeed * Time.deltaTime);
			}
			else {
				StartCoroutine(GetResult());
			}
		}
	}

	IEnumerator GetResult()
	{
		// Cleared before the first yield, so later Updates return early and this coroutine starts
		// only once per spin.
		running = false;
		yield return new WaitForSeconds(1.0f);
		SelectCenter.Instance.ShowGetReward(prizeWheelCells[endIndex].reward, "PanelPrizeWheel");
		Reset(false);
	}
	
	public void StartRotate() {
        running = true;
        MyTools.FXPlay(fxPointer, true);
		uiBtnStartPrizeWheel.SetActive(false);
        StartCoroutine(PlayNeedleLoopSound());
	}

    // 重置 （resetPointer=true,初始状态）
    public void Reset(bool resetPointer)
    {
		if (resetPointer) {
			// 22.5 degrees is the middle of cell 0's sector.
			pointer.eulerAngles = new Vector3(0, 0, 22.5f);  // reset pointer
		}
		uiBtnStartPrizeWheel.SetActive(avail);
		running = false;
		MyTools.FXPlay(fxPointer, false);
		rotateSpeed = rotateSpeedStart;
		rotateSpeedDecre = 72 + Random.Range(-10f, 10f);
		endIndex = RandomPrizeIndex();
		// Cell sectors are 45 degrees wide, e.g. index 2 spans 90 to 135. The 5-degree margins
		// keep angleEnd off the borders.
		angleMin = 0 + 45 * endIndex;
		angleMax = 45 + 45 * endIndex;
		angleEnd = Random.Range(angleMin + 5, angleMax - 5);
    }

    IEnumerator PlayNeedleLoopSound()
    {
        while (running)
        {
            NGUITools.PlaySound(needleLoopClip);
            // Time to cross one 45-degree cell: 0.0625 seconds at 720 degrees per second, 1.25
            // seconds at 36.
            float interval = 360.0f / rotateSpeed / 8;
            yield return new WaitForSeconds(interval);
        }
    }
}
