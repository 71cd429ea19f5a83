/*
 * Runs a three-page horizontal carousel of mode cards at normalized positions 0, 0.5 and 1. Init
 * opens on the highest unlocked mode. Arrow taps step the target by 0.5, and ending a drag snaps
 * to the nearest page. FixedUpdate eases the ScrollRect toward mTargetPos while mMove is set. Once
 * the view is close to the target, a pending mChange refreshes the lock overlay, background and
 * arrow sprites a single time. Page 1 is locked while LongLevelBestScore < 0, page 0.5 is locked
 * while LevelBestScore < 0, and page 0 is never locked.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class StartUIScroll : MonoBehaviour, IBeginDragHandler, IEndDragHandler
{
    public GameObject mLock;

    /// <summary>
    /// Background index 0 is the locked look and index 1 the unlocked look. Arrow index 0 marks a
    /// side with no further page and index 1 a side that can still scroll.
    /// </summary>
    public Sprite[] m_BackgroundImageArray;
    public Sprite[] m_ArrowsImageArray;

    public Image m_Left;
    public Image m_Right;

    ScrollRect mRect;

    /// <summary>
    /// The target page, which the handlers keep at 0, 0.5 or 1.
    /// </summary>
    float mTargetPos;

    /// <summary>
    /// mMove keeps the easing running. mChange means the page visuals still need refreshing for the
    /// new target.
    /// </summary>
    bool mMove;
    bool mChange;

    Image mBackgroundImage;

    // Use this for initialization
    void Start()
    {
        mBackgroundImage = GetComponent<Image>();
        mRect = GetComponent<ScrollRect>();

        // The branches below must run after Init because they read the position Init assigns.
        Init();

        if (mRect.horizontalNormalizedPosition == 1)
        {
            if (GameData.Inst.LongLevelBestScore < 0 && mRect.horizontalNormalizedPosition == 1)
            {
                mLock.SetActive(true);
                mBackgroundImage.sprite = m_BackgroundImageArray[0];
            }
            else
            {
                mLock.SetActive(false);
                mBackgroundImage.sprite = m_BackgroundImageArray[1];
            }
            m_Left.sprite = m_ArrowsImageArray[1];
            m_Right.sprite = m_ArrowsImageArray[0];
        }
        else if (mRect.horizontalNormalizedPosition == 0.5f)
        {
            if (GameData.Inst.LevelBestScore < 0)
            {
                mLock.SetActive(true);
                mBackgroundImage.sprite = m_BackgroundImageArray[0];
            }
            else
            {
                mLock.SetActive(false);
                mBackgroundImage.sprite = m_BackgroundImageArray[1];
            }
            m_Left.sprite = m_ArrowsImageArray[1];
            m_Right.sprite = m_ArrowsImageArray[1];
        }
        else
        {
            mLock.SetActive(false);
            mBackgroundImage.sprite = m_BackgroundImageArray[1];
            m_Left.sprite = m_ArrowsImageArray[0];
            m_Right.sprite = m_ArrowsImageArray[1];
        }
    }

    /// <summary>
    /// Easing runs per physics step, so its speed follows the fixed timestep rather than the frame
    /// rate.
    /// </summary>
    void FixedUpdate()
    {
        Move();
    }

    void Init()
    {
        if (GameData.Inst.LongLevelBestScore >= 0)
        {
            mRect.horizontalNormalizedPosition = mTargetPos = 1;
        }
        else if (GameData.Inst.LevelBestScore >= 0)
        {
            mRect.horizontalNormalizedPosition = mTargetPos = 0.5f;
        }
        else
        {
            mRect.horizontalNormalizedPosition = mTargetPos = 0;
        }
    }

    void Move()
    {
        if (mMove)
        {
            // Each step closes 20% of the gap. From 0.5 toward 1 the gap goes 0.5, 0.4, 0.32,
            // 0.256, 0.2048, so the visuals refresh on the fourth step and the snap to the exact
            // target comes after about 25 steps.
            mRect.horizontalNormalizedPosition = Mathf.Lerp(mRect.horizontalNormalizedPosition, mTargetPos, 0.2f);
            float distance = Mathf.Abs(mRect.horizontalNormalizedPosition - mTargetPos);
            if (distance <= 0.002f)
            {
                mRect.horizontalNormalizedPosition = mTargetPos;
                mMove = false;
            }

            // A refresh within 0.25 of the target swaps the visuals once the view is mostly over
            // the new page, before the easing finishes.
            if (mChange && distance <= 0.25f)
            {
                if (mTargetPos == 1)
                {
                    if (GameData.Inst.LongLevelBestScore < 0)
                    {
                        mLock.SetActive(true);
                        mBackgroundImage.sprite = m_BackgroundImageArray[0];
                    }
                    else
                    {
                        mLock.SetActive(false);
                        mBackgroundImage.sprite = m_BackgroundImageArray[1];
                    }
                    m_Left.sprite = m_ArrowsImageArray[1];
                    m_Right.sprite = m_ArrowsImageArray[0];
                }
                else if (mTargetPos == 0.5f)
                {
                    if (GameData.Inst.LevelBestScore < 0)
                    {
                        mLock.SetActive(true);
                        mBackgroundImage.sprite = m_BackgroundImageArray[0];
                    }
                    else
                    {
                        mLock.SetActive(false);
                        mBackgroundImage.sprite = m_BackgroundImageArray[1];
                    }
                    m_Left.sprite = m_ArrowsImageArray[1];
                    m_Right.sprite = m_ArrowsImageArray[1];
                }
                else
                {
                    mLock.SetActive(false);
                    mBackgroundImage.sprite = m_BackgroundImageArray[1];
                    m_Left.sprite = m_ArrowsImageArray[0];
                    m_Right.sprite = m_ArrowsImageArray[1];
                }
                mChange = false;
            }
        }
    }

    /// <summary>
    /// At page 0 the step would give -0.5. It is clamped back to 0 and returns without starting any
    /// movement, and the right button mirrors this at 1.
    /// </summary>
    public void LeftBtn_OnClick()
    {
        mTargetPos -= 0.5f;

        if (mTargetPos < 0)
        {
            mTargetPos = 0;
            return;
        }
        mMove = true;
        mChange = true;
    }

    public void RightBtn_OnClick()
    {
        mTargetPos += 0.5f;

        if (mTargetPos > 1)
        {
            mTargetPos = 1;
            return;
        }
        mMove = true;
        mChange = true;
    }

    #region 接口实现

    /// <summary>
    /// Stops the easing so it does not fight the user's drag.
    /// </summary>
    public void OnBeginDrag(PointerEventData eventData)
    {
        mMove = false;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // Forwards the event to the ScrollRect before reading where the drag left it.
        mRect.OnEndDrag(eventData);

        float position = mRect.horizontalNormalizedPosition;

        // 0.25 and 0.75 are the midpoints between pages. A release at 0.6 snaps to 0.5. The arrows
        // update at once, while the lock and background wait for the mChange refresh in Move.
        if (position <= 0.25f)
        {
            mTargetPos = 0;
            m_Left.sprite = m_ArrowsImageArray[0];
            m_Right.sprite = m_ArrowsImageArray[1];
        }
        else if (position <= 0.75f)
        {
            mTargetPos = 0.5f;
            m_Left.sprite = m_ArrowsImageArray[1];
            m_Right.sprite = m_ArrowsImageArray[1];
        }
        else
        {
            mTargetPos = 1;
            m_Left.sprite = m_ArrowsImageArray[1];
            m_Right.sprite = m_ArrowsImageArray[0];
        }
        mMove = true;
        mChange = true;
    }
    #endregion
}
