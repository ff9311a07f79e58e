/*
 * Runs the stage-clear transition screen. OnEnable loads four textures from the "Loading" asset
 * bundle into sprites under this object, stops both fighters' attacks, plays the stage-clear music
 * and hides the game UI. Update then plays a timeline keyed to m_fTime: the backgrounds and the
 * two side sprites fade and slide, the ground advances once at 4 seconds, and the first background
 * fades out. When that fade ends the object deactivates itself, which runs OnDisable at once to
 * destroy the sprites, restore buttons, resume the fighters' attacks and stage music. Only after
 * that is the bundle unloaded.
 */
using UnityEngine;

using UniPlug;

public class CGameUIStageClear : MonoBehaviour {
	/// <summary>
	/// The four sprite/collection pairs are created on every enable and destroyed on every disable,
	/// so they are null while the screen is inactive.
	/// </summary>
	private tk2dSprite m_Background1 = null;
	private tk2dSprite m_Background2 = null;
	private tk2dSprite m_Left = null; 
	private tk2dSprite m_Right = null;
	private tk2dSpriteCollectionData m_BackgroundCollection1 = null;
	private tk2dSpriteCollectionData m_BackgroundCollection2 = null;
	private tk2dSpriteCollectionData m_LeftCollection = null;
	private tk2dSpriteCollectionData m_RightCollection = null;
	/// <summary>
	/// Assigned outside this class and never destroyed here; only its alpha is animated.
	/// </summary>
	public tk2dSprite m_LoadingEffect = null;
	private Color m_LeftColor = new Color(1.0f, 1.0f, 1.0f, 0.0f);
	private Color m_RightColor = new Color(1.0f, 1.0f, 1.0f, 0.0f);
	private Color m_BackgroundColor1 = new Color(1.0f, 1.0f, 1.0f, 0.0f);
	private Color m_BackgroundColor2 = new Color(1.0f, 1.0f, 1.0f, 0.0f);
	private Color m_LoadingEffectColor = new Color(1.0f, 1.0f, 1.0f, 0.0f);

	/// <summary>
	/// Alpha directions (+1 fading in, -1 fading out) for the side sprites and the pulsing loading
	/// effect.
	/// </summary>
	private int m_nDirLeft = 1;
	private int m_nDirRight = 1;
	private int m_nDirLoadingEffect = 1;
	/// <summary>
	/// Guards the single call to m_Ground.Next so it happens once per showing.
	/// </summary>
	private bool m_bNext = false;
	private float m_fTime = 0.0f;
	private float m_fDelta = 0.0f;

	private void OnEnable() {
		// The round picks one of five backgrounds, e.g. round 7 gives "Loading:background2".
		// Sorting orders 0, 1, 3, 3 keep the second background over the first and both side
		// sprites on top.
		CreateFromResource("Loading:background" + CGameSystem.Instance.m_Ground.m_nRound % 5, ref m_Background1, ref m_BackgroundCollection1, "ui", 0);
		CreateFromResource("Loading:stage1_bg", ref m_Background2, ref m_BackgroundCollection2, "ui", 1);
		CreateFromResource("Loading:stage1_palm", ref m_Left, ref m_LeftCollection, "ui", 3);
		CreateFromResource("Loading:stage1_reco", ref m_Right, ref m_RightCollection, "ui", 3);

		m_Left.transform.localScale = new Vector3(1.5f, 1.5f, 0.0f);
		m_Right.transform.localScale = new Vector3(1.5f, 1.5f, 0.0f);
		m_Left.transform.localPosition = new Vector3(-1.2f, 1.42f, 0.0f);
		m_Right.transform.localPosition = new Vector3(1.2f, -2.4f, 0.0f);

		if(CGameSystem.Instance.m_Fighter1P != null) {
			CGameSystem.Instance.m_Fighter1P.StopAttack();
		}
		if(CGameSystem.Instance.m_Fighter2P != null) {
			CGameSystem.Instance.m_Fighter2P.StopAttack();
		}
		CGameSystem.Instance.PlayBGM(CGameSystem.Instance.m_AudioStageClear);

		CGameUI.Instance.HideUI(true);

		// Fields keep their values between showings, so every animated colour, direction and timer
		// is reset here before the first Update.
		m_LeftColor.a = 0.0f;
		m_LeftColor.r = m_LeftColor.g = m_LeftColor.b = 1.0f;
		m_RightColor.a = 0.0f;
		m_RightColor.r = m_RightColor.g = m_RightColor.b = 1.0f;

		m_BackgroundColor1.a = 1.0f;
		m_BackgroundColor1.r = m_BackgroundColor1.g = m_BackgroundColor1.b = 1.0f;
		m_BackgroundColor2.a = 0.0f;
		m_BackgroundColor2.r = m_BackgroundColor2.g = m_BackgroundColor2.b = 1.0f;

		m_Background1.color = m_BackgroundColor1;
		// Background1 starts opaque but hidden; Update reveals it only once background2 has fully
		// covered the screen.
		m_Background1.gameObject.SetActive(false);
		m_Background2.color = m_BackgroundColor2;
		m_Left.color = m_LeftColor;
		m_Right.color = m_RightColor;
		m_Left.gameObject.SetActive(true);
		m_Right.gameObject.SetActive(true);

		m_nDirLeft = 1;
		m_nDirRight = 1;
		m_fTime = 0.0f;
		m_fDelta = 0.0f;
		m_bNext = false;

		CGameUI.Instance.ShowButton(false);

		m_LoadingEffectColor.a = 0.0f;
		m_nDirLoadingEffect = 1;
		m_LoadingEffect.color = m_LoadingEffectColor;
	}

	private void CreateFromResource(string path, ref tk2dSprite sprite, ref tk2dSpriteCollectionData collectionData, string sortingLayer, int zOrder) {
		Texture2D texture2D = CUniPlug.Instance.assetBundleManager.LoadObject<Texture2D>(path);
		Rect rect = new Rect(0, 0, texture2D.width, texture2D.height);
		// Anchor is the texture's centre, e.g. a 512x256 texture gives (256, 128), so
		// localPosition zero centres the sprite on this object.
		Vector2 anchor = new Vector2(rect.width / 2.0f, rect.height / 2.0f);
		GameObject gameObject = tk2dSprite.CreateFromTexture(texture2D, tk2dSpriteCollectionSize.Default(), rect, anchor);
		sprite = gameObject.GetComponent<tk2dSprite>();
		gameObject.transform.parent = transform;
		gameObject.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        sprite.renderer.sortingLayerName = sortingLayer;
        sprite.SortingOrder = zOrder;
		// The created collection is returned so DestroySprite can later unload its textures and
		// destroy its object.
		collectionData = sprite.Collection;
	}

	private void DestroySprite(ref tk2dSprite sprite, ref tk2dSpriteCollectionData data) {
		Destroy(sprite.gameObject);
		data.UnloadTextures();
		if(data != null && data.gameObject != null) {
			Destroy(data.gameObject);
		}
		sprite = null;
		data = null;
	}

	/// <summary>
	/// Runs synchronously from Update's SetActive(false), before the "Loading" bundle is unloaded.
	/// </summary>
	private void OnDisable() {
		DestroySprite(ref m_Background1, ref m_BackgroundCollection1);
		DestroySprite(ref m_Background2, ref m_BackgroundCollection2);
		DestroySprite(ref m_Left, ref m_LeftCollection);
		DestroySprite(ref m_Right, ref m_RightCollection);

		CGameUI.Instance.ShowButton(true);

		// Only living fighters resume firing, in the mode they had: LASER restarts the laser, any
		// other status restarts the shot.
		if(CGameSystem.Instance.m_Fighter1P != null && CGameSystem.Instance.m_Fighter1P.m_bAlive) {
			if(CGameSystem.Instance.m_Fighter1P.m_AttackStatus == CFighter.ST_ATTACK.LASER) {
				CGameSystem.Instance.m_Fighter1P.AttackLaser();
			}
			else {
				CGameSystem.Instance.m_Fighter1P.AttackShot();
			}
		}
		if(CGameSystem.Instance.m_Fighter2P != null && CGameSystem.Instance.m_Fighter2P.m_bAlive) {
			if(CGameSystem.Instance.m_Fighter2P.m_AttackStatus == CFighter.ST_ATTACK.LASER) {
				CGameSystem.Instance.m_Fighter2P.AttackLaser();
			}
			else {
				CGameSystem.Instance.m_Fighter2P.AttackShot();
			}
		}
		
		// Music returns to the track indexed by the current stage number.
		CGameSystem.Instance.PlayBGM(CGameSystem.Instance.m_AudioBGM[CGameSystem.Instance.m_Ground.m_nStage]);
	}

	private void Update () {
		m_fDelta = Time.deltaTime;
		m_fTime += m_fDelta;

		// The loading effect pulses: alpha rises at 1 per second until it reaches 1, then falls
		// until it drops below 0, and so on.
		m_LoadingEffectColor.a += m_nDirLoadingEffect * Time.deltaTime;
		m_LoadingEffect.color = m_LoadingEffectColor;
		if(m_LoadingEffectColor.a >= 1.0f) {
			m_nDirLoadingEffect = -1;
		}
		else if(m_LoadingEffectColor.a < 0.0f) {
			m_nDirLoadingEffect = 1;
		}

		// Rising at 1.2 per second, background2 becomes opaque after about 0.83 seconds, within
		// the first-second window.
		if(m_fTime <= 1.0f && m_BackgroundColor2.a < 1.0f) {
			m_BackgroundColor2.a += m_fDelta * 1.2f;
			m_Background2.color = m_BackgroundColor2;
		}

		if(m_fTime > 0.5f) {
			if(m_BackgroundColor2.a >= 1.0f && m_Background1.gameObject.activeSelf == false) {
				m_Background1.gameObject.SetActive(true);
			}

			// The left sprite drifts right at 0.5 units per second until its world x reaches 0.
			// Once its alpha reaches 1 its direction stays -1, so it fades in once and then keeps
			// fading out.
			if(m_Left.transform.position.x < 0.0f) {
				m_Left.transform.Translate(m_fDelta * 0.5f, 0.0f, 0.0f);
			}
			if(m_LeftColor.a >= 1.0f) {
				m_nDirLeft = -1;
			}
			m_LeftColor.a += m_fDelta * m_nDirLeft;
			m_Left.color = m_LeftColor;

			// The right sprite repeats the same move half a second later, drifting left until its
			// world x reaches 0.
			if(m_fTime > 1.0f) {
				if(m_Right.transform.position.x > 0.0f) {
					m_Right.transform.Translate(-m_fDelta * 0.5f, 0.0f, 0.0f);
				}
				if(m_RightColor.a >= 1.0f) {
					m_nDirRight = -1;
				}
				m_RightColor.a += m_fDelta * m_nDirRight;
				m_Right.color = m_RightColor;
			}

			// From 2 seconds background2 fades out at 1 per second, exposing background1 beneath
			// it.
			if(m_fTime >= 2.0f && m_BackgroundColor2.a > 0.0f) {
				m_BackgroundColor2.a -= m_fDelta;
				m_Background2.color = m_BackgroundColor2;
			}
			
			if(m_fTime > 4.0f && m_bNext == false) {
				m_bNext = true;
				CGameSystem.Instance.m_Ground.Next(false);
			}

			// Background1 fades at 1.5 per second, taking about 0.67 seconds from full alpha, so
			// the screen closes around 4.9 seconds.
			if(m_fTime > 4.2f) {
				if(m_BackgroundColor1.a > 0.0f) {
					m_BackgroundColor1.a -= m_fDelta * 1.5f;
					m_Background1.color = m_BackgroundColor1;
				}
				else {
					gameObject.SetActive(false);
					CUniPlug.Instance.assetBundleManager.Unload("Loading", true);
				}
			}
		}
	}
}
