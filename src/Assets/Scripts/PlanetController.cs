/*
 * Drives one planet through a round: while the shared playing state is FLY it climbs each physics
 * step, and after a strike the CreateTear coroutine splits it into pieces one at a time, top to
 * bottom. CreateTear first calls Strike to start the debris and halo animations. It uses TearCount
 * to decide how many pieces appear and TearSpeed to set how long each waits, and calls CreateCusp
 * to add a cusp below each new piece. PlanetPrepare sets up textures, collider and detail parts
 * for a new planet, and Reset clears spawned children and restores the start look and position.
 * mCusp and mPiece are shared by CreateTear and CreateCusp and hold the most recently placed
 * objects.
 */
using UnityEngine;
using System.Collections;

public class PlanetController : MonoBehaviour {

	public Transform	m_LeftChild;
	public Transform	m_RightChild;
	public Transform	m_CuspChild;
	public Transform 	m_HaloChild;
	public Transform	m_DetritusChild;

	public Renderer		m_RendererLeft;
	public Renderer 	m_RendererRight;

	public BoxCollider2D m_PlanetCollider;

	public float		StartScale;

	public Texture2D	StartTexture;
	public Texture2D	StartAlpha;

	public Vector3		m_StartPos;
	private Vector3 	mStartPos;

	private Vector3 	moveSpeed;
	private Vector3 	mEndPos;
	private Vector3		mCrackPos;
	private GameObject	mDetail;
	private PlanetDetail detail;
	private GameObject	mTear;

	/// <summary>
	/// Set from outside through planetCrack; it picks the faster of the two formulas in Move.
	/// </summary>
	private bool		mCrack;
	public bool planetCrack{
		set{
			mCrack = value;
		}
	}

	private BoxCollider2D	mPlanetCollider;
	private SpriteRenderer	mPlanetSpriteRenderer;

	private Transform   mPiece;
	private Transform	mCusp;

	void Start () {
		mCrack = false;
		// Upward step before scaling; Move multiplies it by 0.02, so with Pause 1 an uncracked
		// planet climbs 1.6 * 10 * 0.02 = 0.32 units per physics step.
		moveSpeed = new Vector3(0, 10, 0);
		mEndPos = new Vector3(0, 10, 0);
		mCrackPos = new Vector3(0.17f, 0, 0);
		mPlanetCollider = GetComponent<BoxCollider2D> ();
		mPlanetSpriteRenderer = GetComponent<SpriteRenderer> ();

		mStartPos = transform.position;
	}

	void FixedUpdate () {
		StateJudge ();
	}

	/// <summary>
	/// Only WAIT and FLY act here: WAIT turns the collider back into a solid collider, and FLY
	/// moves the planet; STRIKE and WAVE leave it alone.
	/// </summary>
	void StateJudge(){
		switch (GameMgr.Inst.PlayingState) {
		case PlayingState.STRIKE:
			break;
		case PlayingState.WAVE:
			break;
		case PlayingState.WAIT:
			if (mPlanetCollider.isTrigger)
				mPlanetCollider.isTrigger = false;
			break;
		case PlayingState.FLY:
			Move ();
			break;
		}
	}

	public void Move(){
		float AcceleratedSpeed = GameMgr.Inst.PlanetExitSpeed;

		if (mCrack) {
			// A cracked planet climbs 2 * PlanetExitSpeed * 10 * 0.02 = 0.4 * PlanetExitSpeed per
			// step; Pause 0 freezes both branches.
			transform.position = transform.position + 2 * AcceleratedSpeed * moveSpeed * 0.02f * GameMgr.Inst.Pause;
		} else {
			transform.position = transform.position + 1.6f * moveSpeed * 0.02f * GameMgr.Inst.Pause;
		}
	}

	private void ThisPos ()
	{
		// Once the planet reaches mEndPos.y (10), it jumps back to m_StartPos and its collider
		// becomes solid again.
		if (transform.position.y >= mEndPos.y) {
			transform.position = m_StartPos;
			mPlanetCollider.isTrigger = false;
		}
	}

	public void PlanetCrackEvent()
	{
		// After a win, a crack no longer launches the flight.
		if (GameMgr.Inst.Win)
			return;
		StartCoroutine (Fly ());
	}
		
	IEnumerator Fly ()
	{
		// Waits 0.2 s, then switches the game to FLY, which makes StateJudge start calling Move.
		yield return new WaitForSeconds (0.2f);
		GameMgr.Inst.PlayingState = PlayingState.FLY;
		GameMgr.Inst.m_Camear.camState = CamState.FlyOne;

		AnimatorController.Inst.PlayerAniPlay (0);

		GameMgr.Inst.m_camGoalPos = new Vector3 (0, 2, -6);
		float PlanetHeight = GameMgr.Inst.PlanetHeight - 2;
		// With h = PlanetHeight - 2 the size is 34 + 16h - h(h-1), clamped to 60..101; for
		// example, PlanetHeight 4 gives 34 + 32 - 2 = 64, PlanetHeight 2 gives 34, which is raised
		// to 60, and PlanetHeight 12 gives 104, which is capped at 101.
		GameMgr.Inst.m_Camear.mGoalSize = 34 + 16 * PlanetHeight - PlanetHeight * (PlanetHeight - 1);
		if (GameMgr.Inst.m_Camear.mGoalSize < 60f) {
			GameMgr.Inst.m_Camear.mGoalSize = 60;
		} else if (GameMgr.Inst.m_Camear.mGoalSize > 101) {
			GameMgr.Inst.m_Camear.mGoalSize = 101;
		}
	}

	void Strike (int tearCount)
	{
		//判定需要收回多少碎片
		float ClearCount = (tearCount > 3 ? tearCount : 0) / 3f + 3;
		//计算总的比例
		float ratio = ClearCount / tearCount;
		// ClearCount is tearCount / 3 + 3 above three slices and 3 otherwise: 6 slices give 5 and
		// a ratio of 5/6, while 3 slices give a ratio of 1; each debris child gets the same ratio.
		foreach(Transform child in m_DetritusChild){
			child.GetComponent<Detritus>().UpActiv(ratio);
		}

		//判定动画是否需要
		if (GameMgr.Inst.PlayerForce >= 0.6f) {
			//判定光环是否需要
			for (int i = 0; i < m_HaloChild.GetChildCount (); i++) {
				Animator animator = m_HaloChild.GetChild (i).GetComponent<Animator> ();
				if (animator != null) {
					animator.SetTrigger ("Play");
				}
			}
			//右侧组件动画
			for (int i = 0; i < m_RightChild.GetChildCount (); i++) {
				Animator animator = m_RightChild.GetChild (i).GetComponent<Animator> ();
				if (animator != null) {
					animator.SetTrigger ("Play");
				}
			}
			//左侧组件动画
			for (int i = 0; i < m_LeftChild.GetChildCount (); i++) {
				Animator animator = m_LeftChild.GetChild (i).GetComponent<Animator> ();
				if (animator != null) {
					animator.SetTrigger ("Play");
				}
			}
		}
	}

	public IEnumerator CreateTear (int tearCount, TearGroup tear)
	{
		// Does nothing before the game has started, not even Strike.
		if (!GameMgr.Inst.GameStart)
			yield break;
		
		Strike (tearCount);

		float tearPosY = 0;
		int realCount = TearCount (tearCount);
		//碎片生成位置
		Vector3 tearPos = new Vector3 (0, 0.5f - 0.5f / tearCount, -0.001f);
		Vector3 CamPos = new Vector3 (0, tearPosY, -0.001f);
		// Index -1 places the first cusp on the top slice before any piece exists.
		CreateCusp (-1, tearPos, tearCount);

		//创造一个碎片
		for (int i = 0; i < realCount; i++) {
			//判定游戏是否暂停
			while (GameMgr.Inst.Pause == 0) {
				// Polls once per frame while the game is paused, so no pieces appear during a
				// pause.
				yield return new WaitForSeconds (Time.deltaTime);
			}
			//判定是否为最后一个碎片 
			if (i + 1 == realCount) {
				// Only the last piece that actually appears sets FinallyTear, even when realCount
				// is below tearCount.
				GameMgr.Inst.FinallyTear = true;
			}else
				GameMgr.Inst.FinallyTear = false;
			//碎片延迟时间
			float tearSpeed = TearSpeed (tearCount, realCount, i);
			yield return new WaitForSeconds (tearSpeed);
			//播放碎片生成音效
			AudioController.Inst.PlayCrackAudio_1 ();

			//摧毁原有尖刺
			for(int j = 0;j < m_CuspChild.GetChildCount();j++){
				// Destroy takes effect at the end of the frame, so the child count stays stable
				// during this loop; SetActive hides the old cusps right away.
				m_CuspChild.GetChild (j).gameObject.SetActive (false);
				Destroy (m_CuspChild.GetChild (j).gameObject);
			}
			if (mCusp != null)
				Destroy (mCusp.gameObject);
			// Each tear prefab holds three children, and each reparent removes the current child
			// 0, so the three GetChild(0) calls hand them out in order: the first goes to the
			// right half, the second to the left half and the third to the planet itself.
			mTear = Instantiate (tear.m_Tear [i].gameObject);
			CamPos.y = tearPosY;
			mPiece = mTear.transform.GetChild (0);
			mPiece.parent = m_RightChild;
			Vector3 Pos = tearPos;
			Pos.y = tearPos.y - (float)i / tearCount;
			mPiece.localPosition = Pos;

			mPiece = mTear.transform.GetChild (0);
			mPiece.parent = m_LeftChild;
			mPiece.localPosition = Pos;

			mPiece = mTear.transform.GetChild (0);
			mPiece.parent = this.transform;
			mPiece.localPosition = Pos;

			// The bottom slice (index tearCount - 1) gets no cusp below it.
			if (i != tearCount - 1)
				CreateCusp (i, tearPos, tearCount);

			Destroy (mTear);

			//玩家收集的粒子可以解决一个碎片或多个碎片时使其延迟时间相似
			if (i == tearCount - 2 && GameMgr.Inst.NormForce > GameMgr.Inst.PlayerForce) {
				if (GameMgr.Inst.NormForce - GameMgr.Inst.PlayerForce < 0.01f) {
					yield return new WaitForSeconds (0.8f);
				} else if (GameMgr.Inst.NormForce - GameMgr.Inst.PlayerForce < 0.03f) {
					yield return new WaitForSeconds (0.4f);
				}
			}
			// The camera goal follows the pieces down at tearPosY + 0.5 with z -6, so it sits at y
			// 0.5 for the first piece, 0 for the second, and so on.
			GameMgr.Inst.m_camGoalPos = CamPos;
			GameMgr.Inst.m_camGoalPos.y += 0.5f;
			GameMgr.Inst.m_camGoalPos.z = -6f;
			tearPosY -= 0.5F;
		}

		//收获的粒子力量足够时使用彩色影子
		if (GameMgr.Inst.PlayerForce >= GameMgr.Inst.NormForce) {
			// At full force each half's _AlphaTex is swapped for a shade loaded from Resources at
			// "Shade/<tearCount>/<name>"; unreferenced assets are unloaded first.
			Resources.UnloadUnusedAssets ();
			Texture Shade = Resources.Load<Texture> (
				                "Shade/" + tearCount.ToString () + "/" + tear.m_ShadeLeft);
			m_RendererLeft.material.SetTexture ("_AlphaTex", Shade);
			Shade = Resources.Load<Texture> (
				"Shade/" + tearCount.ToString () + "/" + tear.m_ShadeRight);
			m_RendererRight.material.SetTexture ("_AlphaTex", Shade);
		}


		yield return new WaitForSeconds (0.1f);
		if (mCusp != null)
			Destroy (mCusp.gameObject);
		//摧毁 碎片
		for (int i = 0, l = transform.GetChildCount () - 5; i < l; i++) {
			mPiece = transform.GetChild (5 + i);
			Destroy (mPiece.gameObject);
		}
		//摧毁的清理结束时间
		yield return new WaitForSeconds (0.04f * GameMgr.Inst.PlanetHeight + 0.1f);
		GameMgr.Inst.m_Camear.camState = CamState.Crack;
		yield return new WaitForSeconds (0.3f);
		//判定是否结束以及胜负
		GameMgr.Inst.PassJudge ();
	}

	private void CreateCusp (int i,Vector3 tearPos, int tearCount)
	{
		//生成 原有尖刺碎片
		Vector3 Pos = tearPos;
		// The integer Random.Range excludes its upper bound, so any prefab in m_Cusp can be
		// picked.
		int CuspCount = Random.Range (0, TearData.Inst.m_Cusp.Length);
		GameObject parent = Instantiate (TearData.Inst.m_Cusp [CuspCount].gameObject);
		// The cusp sits on the slice below piece i, at tearPos.y - (i + 1) / tearCount.
		Pos.y = tearPos.y - (float)(i+1) / tearCount;
		// Child 1 is taken first so that child 0 stays at index 0 for the second reparent; the
		// emptied prefab instance is then destroyed.
		mCusp = parent.transform.GetChild (1);
		mCusp.parent = this.transform;
		mCusp.localPosition = Pos;

		mPiece = parent.transform.GetChild (0);
		mPiece.parent = m_CuspChild;
		mPiece.localPosition = Pos;
		Destroy (parent);
	}

	/// <summary>
	/// Tears the count.
	/// </summary>
	/// <returns>The count.</returns>
	/// <param name="tearCount">Tear count.</param>
	public int TearCount(int tearCount){
		// Scales the slice count by the force ratio and truncates: 6 slices at ratio 0.5 give 3,
		// at ratio 0.3 give (int)1.8 = 1, and any ratio of 1 or more gives all slices.
		float PlayerForce = GameMgr.Inst.PlayerForce;
		float NormForce = GameMgr.Inst.NormForce;
		float count = PlayerForce / NormForce;
		if (count >= 1) {
			return tearCount;
		}
		tearCount = (int)(tearCount * count);
		return tearCount;
	}

	/// <summary>
	/// Tears the speed.
	/// </summary>
	/// <returns>The speed.</returns>
	/// <param name="tearCount">Tear count.</param>
	/// <param name="realCount">Real count.</param>
	/// <param name="i">The index.</param>
	private float TearSpeed(int tearCount,int realCount,int i){
		// The base delay is base * (1 + k)^2 with k = (tearCount - realCount + i) / tearCount,
		// where base is 0.04 at or above NormForce and 0.06 below it; for example, 4 of 4 slices
		// at i = 2 give k = 0.5 and 0.04 * 2.25 = 0.09. A PlayerForce of 1 or more returns 0.06
		// straight away.
		float TearSpeed = 0f;
		float count;
		float PlayerForce = GameMgr.Inst.PlayerForce;
		float NormForce = GameMgr.Inst.NormForce;
		if (PlayerForce >= 1){
			return 0.06f;
		}else if(PlayerForce >= NormForce) {
			TearSpeed = 0.04f * (1 + (tearCount - realCount + i) / (float)tearCount) * (1 + (tearCount - realCount + i) / (float)tearCount);
		} else
			TearSpeed = 0.06f * (1 + (tearCount - realCount + i) / (float)tearCount) * (1 + (tearCount - realCount + i) / (float)tearCount);

		// The last piece uses its own delay: at or above NormForce it is 0.08 / ((P - N) / (1 - N)
		// * 0.5), so N 0.5 and P 0.75 give 0.32, and P equal to N divides by zero, which ends at
		// the cap of 1.
		if (i == realCount - 1) {
			if (PlayerForce >= NormForce) {
				TearSpeed = 0.08f / ((PlayerForce - NormForce) / (1 - NormForce) * 0.5f);
			} else {
				// Below NormForce the loop subtracts the share count = N / realCount until P is no
				// larger, and the delay is 0.08 * count / remainder; for example, N 0.8, realCount
				// 2 and P 0.5 give count 0.4, remainder 0.1 and a delay of 0.32.
				count = NormForce / realCount;
				for (; PlayerForce > count; PlayerForce -= count);
				TearSpeed = 0.08f * count / PlayerForce;
			}
		}
		// Every result is clamped to 0.06..1 seconds.
		if (TearSpeed < 0.06f) {
			return 0.06f;
		}
		if (TearSpeed > 1) {
			return 1;
		}
		return TearSpeed;
	}

	void Clear ()
	{
		// Destroys the grandchildren under the first four children; deferred Destroy keeps
		// childCount steady inside each loop.
		for (int i = 0; i < transform.GetChild (0).childCount; i++) {
			Destroy (transform.GetChild (0).GetChild (i).gameObject);
		}
		for (int i = 0; i < transform.GetChild (1).childCount; i++) {
			Destroy (transform.GetChild (1).GetChild (i).gameObject);
		}
		for (int i = 0; i < transform.GetChild (2).childCount; i++) {
			Destroy (transform.GetChild (2).GetChild (i).gameObject);
		}
		for (int i = 0; i < transform.GetChild (3).childCount; i++) {
			Destroy (transform.GetChild (3).GetChild (i).gameObject);
		}
	}

	private void AddDetail (float PlanetHeight)
	{
		//判定是否有细节
		if (GameMgr.Inst.m_PlantArray [GameMgr.Inst.PlanetNum].m_HasDetail) {
			//读取细节模型
			mDetail = Instantiate (
				Resources.Load<GameObject> ("Detail/" + "Detail_" + GameMgr.Inst.m_PlantArray [GameMgr.Inst.PlanetNum].m_DetailNum.ToString ()));
			mDetail.transform.localScale = new Vector3 (PlanetHeight, PlanetHeight, PlanetHeight);
			detail = mDetail.GetComponent<PlanetDetail> ();
			//添加细节模型左侧部分
			if (detail.m_Leftdetail != null) {
				detail.m_Leftdetail.transform.parent = m_LeftChild;
				detail.m_Leftdetail.transform.localPosition = Vector3.zero;
				detail.m_Leftdetail.transform.localRotation = Quaternion.identity;
			}
			//添加细节模型右侧部分
			if (detail.m_Rightdetail != null) {
				detail.m_Rightdetail.transform.parent = m_RightChild;
				detail.m_Rightdetail.transform.localPosition = Vector3.zero;
				detail.m_Rightdetail.transform.localRotation = Quaternion.identity;
			}
			//添加细节模型光环部分（根据需求添加颜色）
			if (detail.m_Halo != null) {
				// With m_ColorChange set, each halo child and each of its children take the
				// planet's halo colour.
				if (detail.m_ColorChange) {
					Color HeloColor = GameMgr.Inst.m_PlantArray [GameMgr.Inst.PlanetNum].m_HeloColor;
					foreach (Transform choild in detail.m_Halo.transform) {
						choild.GetComponent<SpriteRenderer> ().color = HeloColor;
						foreach (Transform C_Child in choild) {
							C_Child.GetComponent<SpriteRenderer> ().color = HeloColor;
						}
					}
				}
				detail.m_Halo.transform.parent = m_HaloChild;
				detail.m_Halo.transform.localPosition = Vector3.zero;
				detail.m_Halo.transform.localRotation = Quaternion.identity;
			}
			Destroy (mDetail);
		}

		//重置 碎片
		foreach (Transform child in m_DetritusChild) {
			child.GetComponent<Detritus> ().Init ();
			child.localPosition = child.GetComponent<Detritus>().Position;
		}
	}

	public void PlanetPrepare (float PlanetHeight ,Vector3 startPos)
	{
		mStartPos = startPos;
		// Each half calls SwitchTexture separately.
		m_RendererLeft.material.mainTexture = GameMgr.Inst.SwitchTexture ();
		m_RendererLeft.material.SetTexture ("_AlphaTex", StartAlpha);

		m_RendererRight.material.mainTexture = GameMgr.Inst.SwitchTexture ();
		m_RendererRight.material.SetTexture("_AlphaTex",StartAlpha);

		m_PlanetCollider.isTrigger = false;
		m_PlanetCollider.gameObject.transform.localPosition = startPos;
		m_PlanetCollider.gameObject.transform.localScale = new Vector3(PlanetHeight,PlanetHeight,PlanetHeight);
		// Clear must run before AddDetail; because Destroy is deferred, clearing afterwards would
		// also remove the detail parts just added.
		Clear ();
		AddDetail (PlanetHeight);
	}

	public void Reset ()
	{
		// Does the same work as Clear plus the piece cleanup in CreateTear, then restores the
		// start textures and alpha, a scale of 1.5 and m_StartPos.
		foreach(Transform child in m_DetritusChild){
			child.GetComponent<Detritus>().Init();
			child.localPosition = child.GetComponent<Detritus>().Position;
		}

		for (int i = 0; i < transform.GetChild (0).childCount; i++) {
			Destroy (transform.GetChild (0).GetChild (i).gameObject);
		}
		for (int i = 0; i < transform.GetChild (1).childCount; i++) {
			Destroy (transform.GetChild (1).GetChild (i).gameObject);
		}
		for (int i = 0; i < transform.GetChild (2).childCount; i++) {
			Destroy (transform.GetChild (2).GetChild (i).gameObject);
		}
		for (int i = 0; i < transform.GetChild (3).childCount; i++) {
			Destroy (transform.GetChild (3).GetChild (i).gameObject);
		}
		for (int i = transform.GetChildCount (), j = 5; j < i; j++) {
			Destroy (transform.GetChild (j).gameObject);
		}

		m_PlanetCollider.isTrigger = false;
		m_RendererLeft.material.mainTexture = StartTexture;
		m_RendererRight.material.mainTexture = StartTexture;

		m_RendererLeft.material.SetTexture ("_AlphaTex", GameMgr.Inst.StartAlpha);
		m_RendererRight.material.SetTexture ("_AlphaTex", GameMgr.Inst.StartAlpha);

		transform.localScale = new Vector3 (1.5f, 1.5f, 1.5f);
		transform.position = m_StartPos;
	}
}
