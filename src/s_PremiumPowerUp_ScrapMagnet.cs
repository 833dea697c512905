/*
 * Pulls objects tagged Scrap toward itself while the premium magnet is on. SetActiveStatus reads
 * that flag from PlayerData and switches the trigger collider to match.
 */
using UnityEngine;

public class s_PremiumPowerUp_ScrapMagnet : MonoBehaviour {

	public static s_PremiumPowerUp_ScrapMagnet instance;

	public bool active;
	public CircleCollider2D magnetCollider;
	public SpriteRenderer magnetRenderer;

	public float magnetStrength = 0.15f;

	void Awake(){
		instance = this;
	}

	void Start(){
		SetActiveStatus();
	}

	public bool IsScrapMagnetActive(){
		return active;
	}

	public void SetActiveStatus(){
        active = PlayerData.current.IsPremiumScrapMagnetActive();
        magnetCollider.enabled = active;
    }

	void OnTriggerStay2D (Collider2D col){
		if(col.tag == "Scrap"){
			// Each physics step closes 15% of the gap by default: 10 units becomes 8.5, then
			// 7.225.
			col.transform.position = Vector3.Lerp(col.transform.position, transform.position, magnetStrength);
		}
	}
}
