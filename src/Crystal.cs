using UnityEngine;

public class Crystal : MonoBehaviour
{
	void OnTriggerEnter (Collider col)
	{
		if(col.transform.tag == "Player")
		{
			// Each crystal counts once: it leaves the get-crystal effect in its place and is gone.
			LevelCenter.Instance.AddCoin(1);
			Instantiate(LevelCenter.Instance.fxGetCrystalPrefab, transform.position, Quaternion.identity);
			Destroy(gameObject);
		}
	}
}
