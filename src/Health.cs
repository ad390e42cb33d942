/*
 * Tracks hit points for an enemy or boss: hpAdd changes them, and Update checks them each frame to
 * handle death or boss hit feedback. On death it spawns an explosion and a score popup, credits
 * the GameController found by tag, plays a sound, and destroys itself and its HP bar. A damaged
 * boss turns blinkColor in hpAdd and goes back to white on the next Update, and an optional HP bar
 * follows the object showing the fraction left.
 */
using UnityEngine;

public class Health : MonoBehaviour {
	
	public int	hp;
	public int	scoreValue;
	public GameObject	explosionPrefab;
	public GameObject	scorePrefab;
	public GameObject	hpBarPrefab;
	public Color		blinkColor = new Color(0.5f,0.0f,0.0f,1.0f);
	public bool			isShowHPBar;

	public float		explosionRadius = 15.0f;

	[SerializeField] private	string	seDeath			= string.Empty;

	private	GameObject	hpBar;
	private	GameController	gameController;
	private SoundManager		sm;
	/// <summary>
	/// Starts at hp; the bar shows currentHP/hp, so 30 of 120 gives 0.25.
	/// </summary>
	private	int			currentHP;
	private	Color		blankColor = new Color(1.0f,1.0f,1.0f,1.0f);
	private SpriteRenderer[]	srenders;
	private MeshRenderer[]		mrenders;


	// ------------------------------------------------
	// Name : Start
	// Desc : 初期化処理
	// ------------------------------------------------
	void Start()
	{
		currentHP = hp;

		GameObject gameControllerObject = GameObject.FindGameObjectWithTag ("GameController");
		if( null != gameControllerObject ){
			gameController = gameControllerObject.GetComponent<GameController>();
		}

		if( true == isShowHPBar ){
			// The bar starts full at this object's position.
			hpBar = (GameObject)Instantiate(hpBarPrefab);
			if( null != hpBar ){
				hpBar.GetComponent<BossHPBar>().UpdateBar(1.0f, this.gameObject.transform.position );
			}
		}

		GameObject		sma = GameObject.FindGameObjectWithTag("SoundManager");
		sm = sma.GetComponent<SoundManager>();
		if (null == sm)
		{
			throw new UnityException();
		}
		
	}		// Start()
	
	// ------------------------------------------------
	// Name : Update
	// Desc : 毎フレーム
	// ------------------------------------------------
	void Update()
	{
		// Death is checked here rather than in hpAdd, so it is handled on the frame after the
		// killing hit.
		if( 0 >= currentHP ){
			
			Instantiate(explosionPrefab, this.gameObject.transform.position, Quaternion.identity);
			if( null != gameController ){
				gameController.AddScore(scoreValue);
			}

			GameObject		scoreGO = (GameObject)Instantiate(scorePrefab);
			if( null != scoreGO ){
				scoreGO.GetComponent<Score>().Set( scoreValue, this.gameObject.transform.position );
			}

			// The materials are shared, so a tint would stay on every object using them; they are
			// reset to white before destruction. These arrays are filled only for bosses.
			if( null!=srenders ){
				foreach( SpriteRenderer sr in srenders ){
					sr.sharedMaterials[0].color = blankColor;
				}
			}
			if( null!=mrenders ){
				foreach( MeshRenderer mr in mrenders ){
					mr.sharedMaterials[0].color = blankColor;
				}
			}
			sm.PlaySE(seDeath);
			Destroy(this.gameObject);
			Destroy(hpBar);
		}
		
		else if( currentHP < hp && this.gameObject.tag =="Boss" ){

			// A damaged boss is reset to white every frame, so the blinkColor set by hpAdd on a
			// hit lasts only until the next Update.
			if( null==srenders ){
				srenders = this.gameObject.GetComponentsInChildren<SpriteRenderer>();
			}
			if( 0!=srenders.Length ){
				foreach( SpriteRenderer sr in srenders ){
					if( null != sr.sharedMaterials[0] ){
						sr.sharedMaterials[0].color = blankColor;
					}
				}
			}

			if( null==mrenders ){
				mrenders = this.gameObject.GetComponentsInChildren<MeshRenderer>();
			}
			if( 0!=mrenders.Length ){
				foreach( MeshRenderer mr in mrenders ){
					if( null != mr.sharedMaterials[0] ){
						mr.sharedMaterials[0].color = blankColor;
					}
				}
			}

		}


		if( null != hpBar ){
			hpBar.GetComponent<BossHPBar>().UpdateBar( (float)currentHP / hp, this.gameObject.transform.position );
		}

	}			// Update()
	
	
	
	// ------------------------------------------------
	// Name : hpAdd
	// Desc : HPを加算する。負の値にすると減る
	// ------------------------------------------------
	public void	hpAdd( int diff ){
		currentHP += diff;
		
		// Only a boss that survives the hit is tinted; its renderers are looked up once and
		// cached.
		if( 0 < currentHP &&  this.gameObject.tag =="Boss" ){
			if( null==srenders ){
				srenders = this.gameObject.GetComponentsInChildren<SpriteRenderer>();
			}
			
			if( 0!=srenders.Length ){
				foreach( SpriteRenderer sr in srenders ){
					if( null != sr.sharedMaterials[0] ){
						sr.sharedMaterials[0].color = blinkColor;
					}
				}
			}
			
			if( null==mrenders ){
				mrenders = this.gameObject.GetComponentsInChildren<MeshRenderer>();
			}
			
			if( 0!=mrenders.Length ){
				foreach( MeshRenderer mr in mrenders ){
					if( null != mr.sharedMaterials[0] ){
						mr.sharedMaterials[0].color = blinkColor;
					}
				}
			}

		}

	}

	
}				// class Health
