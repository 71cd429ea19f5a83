/*
 * Moves the camera rig and eases the field of view of three cameras through a state machine run in
 * FixedUpdate. Other scripts set camState and mGoalSize; StrikeState is the only state that moves
 * itself on, to Follow. Start records the starting position as home, which SightFollow, HomingTwo
 * and Reset return to, so Reset must not run before Start. Most steps multiply their rate by
 * GameMgr.Inst.Pause, so while that is 0 those movements and zooms hold still.
 */
using UnityEngine;

public class CamearController : MonoBehaviour 
{
    Vector3 thisPos, flyPos;
    Vector3 moveSpeed;
    private Transform trans;
    public Camera m_RightCam, m_LeftCam, m_DetailCam;

    private float mNormSize;
    [HideInInspector]
    public CamState camState;
    [HideInInspector]
    public float mGoalSize;

    float mTime;

	// Use this for initialization
	void Start () 
    {
        flyPos = new Vector3(0, 1.5f, -6);
        trans = this.transform;
        thisPos = trans.position;
        moveSpeed = new Vector3(0, 8, 0);
        camState = CamState.Wait;

        mNormSize = 15.0f;
        mGoalSize = 60.0f;
    }
	
	void FixedUpdate () 
    {
        switch(camState)
        {
            //wait
            case CamState.Wait:
                break;
            //被击中时
            case CamState.Strike:
                StrikeState();
                break;
            //开裂时
            case CamState.Crack:
                SizeAdjust(0.1f);
                break;
            case CamState.Follow:
                SightFollow();
                break;
                //开始飞行
            case CamState.FlyOne:
                Homing();
                SizeAdjust(0.04f);
                break;
                //开始回归
            case CamState.FlyTwo:
                HomingTwo();
                SizeBack();
                break;
        }
	}
    private void StrikeState()
    {
        float tForce = GameMgr.Inst.PlayerForce;
        // Adds a fixed 0.02 per call, not deltaTime.
        mTime += 0.02f;
        Vector3 tVec = new Vector3(0, 2.0f * Mathf.Pow(tForce, 2), -6);
        trans.position = Vector3.Lerp(trans.position, tVec, 0.2f * GameMgr.Inst.Pause);

        // The force sets both how high the camera aims and how long it stays. Force 1 aims at y 2
        // and switches once mTime passes 0.1, after about five or six calls. Force 0.5 aims at y
        // 0.5 and switches on the second call, when mTime reaches 0.04, which is above 0.025.
        if(mTime > 0.1f * Mathf.Pow(tForce,2))
        {
            mTime = 0;
            camState = CamState.Follow;
        }
    }
    //跟随视角切换
    private void SightFollow()
    {
        float tDis = trans.position.y - GameMgr.Inst.m_camGoalPos.y;
        // A goal above 0 sends the camera home. Otherwise the camera only follows the goal
        // downward and holds still when it is at or below it.
        if (GameMgr.Inst.m_camGoalPos.y > 0)
        {
            trans.position = Vector3.Lerp(trans.position, thisPos, 0.1f);
        }
        else if (tDis > 0)
        {
            if (GameMgr.Inst.FinallyTear)
            {
                trans.position = Vector3.Lerp(trans.position, GameMgr.Inst.m_camGoalPos, 0.15f);
            }
            else
            {
                trans.position = Vector3.Lerp(trans.position, GameMgr.Inst.m_camGoalPos, 0.15f);
            }
        }
    }
    //远近变化视角瞄准
    private void Homing()
    {
        // Below y 0.5 the camera climbs at 8 units per second; from there up to 2 it eases toward
        // (0, 1.5, -6); above 2 it stays put.
        if (trans.position.y <= 0.5f)
        {
            trans.position += moveSpeed * Time.deltaTime * GameMgr.Inst.Pause;
        }
        else if (trans.position.y <= 2)
        {
            trans.position = Vector3.Lerp(trans.position, flyPos, 0.1f * GameMgr.Inst.Pause);
        }
    }
    //回归视角
    private void HomingTwo()
    {
        trans.position = Vector3.Lerp(trans.position, thisPos, 0.1f);
    }
    public void Fly()
    {
        GameMgr.Inst.backgroundRolling = true;
    }
    public void FlyEnd()
    {
        GameMgr.Inst.backgroundRolling = false;
    }
    public void SizeAdjust(float speed)
    {
        if (m_RightCam.fieldOfView < mGoalSize)
        {
            // Widening is eased at half rate: with speed 0.1, a view of 15 and a goal of 60, the
            // first step gives 15 + 45 × 0.05 = 17.25.
            speed /= 2;
        }
        m_RightCam.fieldOfView = Mathf.Lerp(m_RightCam.fieldOfView, mGoalSize, speed * GameMgr.Inst.Pause);
        m_LeftCam.fieldOfView = Mathf.Lerp(m_LeftCam.fieldOfView, mGoalSize, speed * GameMgr.Inst.Pause);
        m_DetailCam.fieldOfView = Mathf.Lerp(m_DetailCam.fieldOfView, mGoalSize, speed * GameMgr.Inst.Pause);
    }
    public void SizeBack()
    {
        // Steps toward 60 (four times mNormSize) by at most 0.2 degrees per call, so from 80 it
        // takes 100 calls.
        m_RightCam.fieldOfView = Mathf.MoveTowards(m_RightCam.fieldOfView, mNormSize * 4, 0.2f * GameMgr.Inst.Pause);
        m_LeftCam.fieldOfView = Mathf.MoveTowards(m_LeftCam.fieldOfView, mNormSize * 4, 0.2f * GameMgr.Inst.Pause);
        m_DetailCam.fieldOfView = Mathf.MoveTowards(m_DetailCam.fieldOfView, mNormSize * 4, 0.2f * GameMgr.Inst.Pause);
    }
	//还原状态初试化的数据
	public void Reset()
	{
		camState = CamState.Wait;
		mGoalSize = 60.0f;
		// Also snaps the zoom of all three cameras to 60.
		trans.position = thisPos;
		m_RightCam.fieldOfView = mGoalSize;
		m_LeftCam.fieldOfView = mGoalSize;
		m_DetailCam.fieldOfView = mGoalSize;
	}
}
