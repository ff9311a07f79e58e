/*
 * Runs a floating power-up that picks a type, drifts at a random speed, stays inside a box around
 * the camera for its first 10 s, and is destroyed once it leaves fixed world bounds. On every
 * second completion of its item animation, it plays a change effect and advances the type from 0
 * to 1 to 2 and back to 0, while type 3 never changes. Ani handles pickup: it stops movement and
 * plays a plate and text, and the end of the text destroys the object.
 */
using UnityEngine;

public class item_power : MonoBehaviour
{
    #region Variable
    Transform m_Transform;

    public GameObject m_EffectObject;
    public tk2dSpriteAnimator m_ItemObject;
    public tk2dSpriteAnimator m_Plate;
    public tk2dSpriteAnimator m_Text;
    public Texture2D[] m_EffectTexture;
    public tk2dSpriteAnimator m_Change;
    public Camera m_GameCamera;

    public Renderer m_Effect;
    public int m_nType; // 0번 - 폭탄, 1번 - 레이저, 2번 - 샷
    bool m_bMove = true;

    float m_nDirY = 1.0f;
    float m_nDirX = 1.0f;
    Vector3 m_vecPos = new Vector3();
    int m_nAniCount = 0;

    float m_fSinTime = 0f;
    #endregion

    #region Function
    // Use this for initialization
    void Start()
    {
        m_nAniCount = 0;
        m_bMove = true;

        m_Transform = transform;
        // A type of 3 set beforehand is kept; any other value is replaced by 0, 1 or 2, since the
        // integer Range excludes its upper bound.
        if (m_nType != 3)
            m_nType = Random.Range(0, 3);

        m_GameCamera = CGameSystem.Instance.m_MainCamera;

        m_Effect.sortingLayerName = "Bullet";

        m_Change.gameObject.SetActive(false);

        // Each axis gets a speed of 0.5 to 1.2 units per second with a random sign.
        if (Random.Range(0, 2) == 0)
            m_nDirX = Random.Range(0.5f, 1.2f);
        else
            m_nDirX = -1f * Random.Range(0.5f, 1.2f);

        if (Random.Range(0, 2) == 0)
            m_nDirY = Random.Range(0.5f, 1.2f);
        else
            m_nDirY = -Random.Range(0.5f, 1.2f);

        switch (m_nType)
        {
            case 0:
                m_ItemObject.Play("Bomb");
                m_Effect.material.mainTexture = m_EffectTexture[0];
                break;
            case 1:
                m_ItemObject.Play("Laser");
                m_Effect.material.mainTexture = m_EffectTexture[1];

                break;
            case 2:
                m_ItemObject.Play("Shot");
                m_Effect.material.mainTexture = m_EffectTexture[2];
                break;
            case 3:
                m_ItemObject.Play("Max");
                m_Effect.material.mainTexture = m_EffectTexture[3];
                break;
        }

        // m_nAniCount makes the first completion replay the same clip and the second one change
        // the type, so each type plays its clip twice before switching.
        m_ItemObject.AnimationCompleted = (a, b) =>
        {
            if (m_nAniCount == 0)
            {
                m_nAniCount++;
                m_ItemObject.Play();
                return;
            }

            m_Change.gameObject.SetActive(true);
            m_Change.Play();
            m_Change.AnimationCompleted = (c, d) =>
            {
                m_Change.gameObject.SetActive(false);
            };

            switch (m_nType)
            {
                case 0:
                    m_ItemObject.Play("Laser");
                    m_Effect.material.mainTexture = m_EffectTexture[1];
                    m_nType = 1;
                    break;
                case 1:
                    m_ItemObject.Play("Shot");
                    m_Effect.material.mainTexture = m_EffectTexture[2];
                    m_nType = 2;
                    break;
                case 2:
                    m_ItemObject.Play("Bomb");
                    m_Effect.material.mainTexture = m_EffectTexture[0];
                    m_nType = 0;
                    break;
                case 3:
                    m_ItemObject.Play("Max");
                    m_Effect.material.mainTexture = m_EffectTexture[3];
                    m_nType = 3;
                    break;
            }
            m_nAniCount = 0;
        };
    }
    // Update is called once per frame
    void Update()
    {
        if (m_bMove)
            Move();
    }

    void Move()
    {
        m_fSinTime += Time.deltaTime;
        m_vecPos = m_Transform.position;
        m_vecPos.y += Time.deltaTime * m_nDirY;
        m_vecPos.x += Time.deltaTime * m_nDirX;

        // For the first 10 s, the item turns back toward the camera with a fresh random speed when
        // it passes 2.1 units left or right of it, 1.2 below it or 3.9 above it; afterwards it
        // keeps its last direction until the check below removes it.
        if (m_fSinTime < 10f)
        {
            if ((m_vecPos.x - m_GameCamera.transform.position.x) < -2.1f)
                m_nDirX = Random.Range(0.5f, 1.2f);
            else if ((m_vecPos.x - m_GameCamera.transform.position.x) > 2.1f)
                m_nDirX = -1f * Random.Range(0.5f, 1.2f);

            if ((m_vecPos.y - m_GameCamera.transform.position.y) < -1.2f)
                m_nDirY = Random.Range(0.5f, 1.2f);
            else if ((m_vecPos.y - m_GameCamera.transform.position.y) > 3.9f)
                m_nDirY = -Random.Range(0.5f, 1.2f);
        }

        m_Transform.position = m_vecPos;

        // These bounds are world coordinates, not camera-relative.
        if (m_Transform.position.x < -4 || m_Transform.position.x > 4 || m_Transform.position.y < -3f || m_Transform.position.y > 6)
            Destroy(gameObject);
    }

    /// <summary>
    /// With bAni false the object is destroyed, but the rest of this method still runs in this
    /// frame, because Unity destroys it only at the end of the frame.
    /// </summary>
    public void Ani(bool bAni = true)
    {
        if (bAni == false)
            Destroy(gameObject);
        m_bMove = false;
        m_EffectObject.SetActive(true);
        m_ItemObject.gameObject.SetActive(false);
        // Turns off the 2D collider so the item takes no more collisions during the pickup
        // animation.
        collider2D.enabled = false;
        // Every type plays the plate and a text clip at its own vertical offset, and the end of
        // the text clip destroys the object.
        if (m_nType == 0)
        {
            m_Plate.Play();
            m_Text.transform.localPosition = new Vector3(0f, 0.05f, 0f);
            m_Text.Play("ingame_item_bomb");
            m_Text.AnimationCompleted = (a, b) =>
            {
                Destroy(gameObject);
            };
        }
        else if (m_nType == 1)
        {
            m_Plate.Play();
            m_Text.transform.localPosition = new Vector3(0f, -0.043418f, 0f);
            m_Text.Play("ingame_item_power_laser");
            m_Text.AnimationCompleted = (a, b) =>
            {
                Destroy(gameObject);
            };

        }
        else if (m_nType == 2)
        {
            m_Plate.Play();
            m_Text.transform.localPosition = new Vector3(0f, -0.043418f, 0f);
            m_Text.Play("ingame_item_power_shot");
            m_Text.AnimationCompleted = (a, b) =>
            {
                Destroy(gameObject);
            };

        }
        else if (m_nType == 3)
        {
            m_Plate.Play();
            m_Text.transform.localPosition = new Vector3(0f, 0.1129528f, 0f);
            m_Text.Play("ingame_item_power_max");

            m_Text.AnimationCompleted = (a, b) =>
            {
                Destroy(gameObject);
            };
        }
    }
    #endregion
}
