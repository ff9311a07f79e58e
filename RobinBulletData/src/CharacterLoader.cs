/*
 * Builds a test scene of ten animated mounts with riders and drives their animations from
 * on-screen buttons. Start instantiates two copies of each of five mount prefabs and five copies
 * of each of six rider prefabs, all from Resources. It then parents the riders onto named child
 * points inside the mounts and moves and turns each mount onto one of ten placement objects set in
 * the Inspector. OnGUI reads the active state of the first copy of each rider and the
 * bombAttackMode field to decide which buttons to draw. Each button plays, stops or swaps the same
 * clip or rider on all forty instances at once.
 */
using UnityEngine;

/// <summary>
/// Needs all ten placement GameObjects assigned in the Inspector before Start runs. Start reads
/// their transforms without a null check, so an empty slot throws there and halts the rest of
/// setup.
/// </summary>
public class CharacterLoader : MonoBehaviour 
{
	// 配置位置オブジェクト
	public GameObject RecoKiniro;
	public GameObject RecoHirow;
	public GameObject RecoRoki;
	public GameObject RecoBurusi;
	public GameObject RecoPion;
	public GameObject PalmKiniro;
	public GameObject PalmHirow;
	public GameObject PalmRoki;
	public GameObject PalmBurusi;
	public GameObject PalmPion;
	
	// Beastオブジェクト
	private GameObject objKiniro, objHirow, objRoki, objBurusi, objPion;
	/// <summary>
	/// Second copy of each mount. The unnumbered copies carry the Reco rider group and the numbered
	/// copies carry the Palm group, except Hirow, where the roles are swapped (see Start).
	/// </summary>
	private GameObject objKiniro2, objHirow2, objRoki2, objBurusi2, objPion2;
	
	// Fighterオブジェクト
	private GameObject objReco, objPalm, objYuri, objMiki, objMai, objKyou;
	/// <summary>
	/// Numbered rider copies 2 to 5. Each numbered set rides the mount with the matching position
	/// in the Kiniro, Hirow, Roki, Burusi, Pion order, so Reco3, Yuri3 and Mai3 share one point on
	/// Roki.
	/// </summary>
	private GameObject objReco2, objPalm2, objYuri2, objMiki2, objMai2, objKyou2;
	private GameObject objReco3, objPalm3, objYuri3, objMiki3, objMai3, objKyou3;
	private GameObject objReco4, objPalm4, objYuri4, objMiki4, objMai4, objKyou4;
	private GameObject objReco5, objPalm5, objYuri5, objMiki5, objMai5, objKyou5;

	// 各オブジェクトのTransformデータ
	private Transform trsKiniro, trsHirow, trsRoki, trsBurusi, trsPion;
	/// <summary>
	/// Child points found inside the mounts that riders are parented to. They are found by
	/// hard-coded hierarchy paths, so renaming a bone in a prefab makes Find return null and Start
	/// fails.
	/// </summary>
	private Transform trsKiniro2, trsHirow2, trsRoki2, trsBurusi2, trsPion2;
	/// <summary>
	/// Root transforms of the rider instances, cached only so Start can set their position and
	/// parent.
	/// </summary>
	private Transform trsReco, trsPalm, trsYuri, trsMiki, trsMai, trsKyou;
	private Transform trsReco2, trsPalm2, trsYuri2, trsMiki2, trsMai2, trsKyou2;
	private Transform trsReco3, trsPalm3, trsYuri3, trsMiki3, trsMai3, trsKyou3;
	private Transform trsReco4, trsPalm4, trsYuri4, trsMiki4, trsMai4, trsKyou4;
	private Transform trsReco5, trsPalm5, trsYuri5, trsMiki5, trsMai5, trsKyou5;
	/// <summary>
	/// Cached transforms of the Inspector placement objects. Only their world positions are read,
	/// once, in Start.
	/// </summary>
	private Transform trsRecoKiniro, trsRecoHirow, trsRecoRoki, trsRecoBurusi, trsRecoPion;
	private Transform trsPalmKiniro, trsPalmHirow, trsPalmRoki, trsPalmBurusi, trsPalmPion;
	
	/// <summary>
	/// Holds 0 or 1 and decides which of two buttons sits at (0,50). At 0 it shows BombAttack,
	/// which sets it to 1. At 1 it shows BombAttackBack, which sets it back to 0. The idle, Opening
	/// and Die buttons also reset it to 0, so the pair can be left in either state.
	/// </summary>
	private int bombAttackMode;
	
	/// <summary>
	/// Runs once before the first OnGUI. Every field that OnGUI uses is filled here, so the step
	/// order matters: instantiate, find points, parent riders, move mounts, rotate mounts, hide
	/// alternate riders.
	/// </summary>
	void Start () 
	{
		// オブジェクトのロード
		objKiniro = (GameObject)Instantiate(Resources.Load("3DTest/Prefabs/Kiniro"));
		// Each Instantiate makes a separate scene object from the same loaded prefab, so the two
		// Kiniro copies and the five Reco copies animate independently. If a path is missing,
		// Resources.Load returns null and Instantiate throws.
		objHirow = (GameObject)Instantiate(Resources.Load("3DTest/Prefabs/Hirow"));
		objRoki = (GameObject)Instantiate(Resources.Load("3DTest/Prefabs/Roki"));
		objBurusi = (GameObject)Instantiate(Resources.Load("3DTest/Prefabs/Burusi"));
		objPion = (GameObject)Instantiate(Resources.Load("3DTest/Prefabs/Pion"));
		objKiniro2 = (GameObject)Instantiate(Resources.Load("3DTest/Prefabs/Kiniro"));
		objHirow2 = (GameObject)Instantiate(Resources.Load("3DTest/Prefabs/Hirow"));
		objRoki2 = (GameObject)Instantiate(Resources.Load("3DTest/Prefabs/Roki"));
		objBurusi2 = (GameObject)Instantiate(Resources.Load("3DTest/Prefabs/Burusi"));
		objPion2 = (GameObject)Instantiate(Resources.Load("3DTest/Prefabs/Pion"));
		objReco = (GameObject)Instantiate(Resources.Load("3DTest/Prefabs/Reco"));
		objPalm = (GameObject)Instantiate(Resources.Load("3DTest/Prefabs/Palm"));
		objYuri = (GameObject)Instantiate(Resources.Load("3DTest/Prefabs/Yuri"));
		objMiki = (GameObject)Instantiate(Resources.Load("3DTest/Prefabs/Miki"));
		objMai = (GameObject)Instantiate(Resources.Load("3DTest/Prefabs/Mai"));
		objKyou = (GameObject)Instantiate(Resources.Load("3DTest/Prefabs/Kyou"));
		objReco2 = (GameObject)Instantiate(Resources.Load("3DTest/Prefabs/Reco"));
		objPalm2 = (GameObject)Instantiate(Resources.Load("3DTest/Prefabs/Palm"));
		objYuri2 = (GameObject)Instantiate(Resources.Load("3DTest/Prefabs/Yuri"));
		objMiki2 = (GameObject)Instantiate(Resources.Load("3DTest/Prefabs/Miki"));
		objMai2 = (GameObject)Instantiate(Resources.Load("3DTest/Prefabs/Mai"));
		objKyou2 = (GameObject)Instantiate(Resources.Load("3DTest/Prefabs/Kyou"));
		objReco3 = (GameObject)Instantiate(Resources.Load("3DTest/Prefabs/Reco"));
		objPalm3 = (GameObject)Instantiate(Resources.Load("3DTest/Prefabs/Palm"));
		objYuri3 = (GameObject)Instantiate(Resources.Load("3DTest/Prefabs/Yuri"));
		objMiki3 = (GameObject)Instantiate(Resources.Load("3DTest/Prefabs/Miki"));
		objMai3 = (GameObject)Instantiate(Resources.Load("3DTest/Prefabs/Mai"));
		objKyou3 = (GameObject)Instantiate(Resources.Load("3DTest/Prefabs/Kyou"));
		objReco4 = (GameObject)Instantiate(Resources.Load("3DTest/Prefabs/Reco"));
		objPalm4 = (GameObject)Instantiate(Resources.Load("3DTest/Prefabs/Palm"));
		objYuri4 = (GameObject)Instantiate(Resources.Load("3DTest/Prefabs/Yuri"));
		objMiki4 = (GameObject)Instantiate(Resources.Load("3DTest/Prefabs/Miki"));
		objMai4 = (GameObject)Instantiate(Resources.Load("3DTest/Prefabs/Mai"));
		objKyou4 = (GameObject)Instantiate(Resources.Load("3DTest/Prefabs/Kyou"));
		objReco5 = (GameObject)Instantiate(Resources.Load("3DTest/Prefabs/Reco"));
		objPalm5 = (GameObject)Instantiate(Resources.Load("3DTest/Prefabs/Palm"));
		objYuri5 = (GameObject)Instantiate(Resources.Load("3DTest/Prefabs/Yuri"));
		objMiki5 = (GameObject)Instantiate(Resources.Load("3DTest/Prefabs/Miki"));
		objMai5 = (GameObject)Instantiate(Resources.Load("3DTest/Prefabs/Mai"));
		objKyou5 = (GameObject)Instantiate(Resources.Load("3DTest/Prefabs/Kyou"));

		// ビーストに取り付けるポイントのオブジェクトからさらにTransformを取り出す
		trsKiniro = objKiniro.transform.Find("Fighter_TypeA/Beast_Rot/TypeA_BeastModel/reco_dummy");
		// The point names differ between these lookups: unnumbered Kiniro, Roki, Burusi and Pion
		// use reco_dummy, and unnumbered Hirow uses parm_dummy. The numbered copies use the
		// opposite name. This matches which rider group each mount carries below.
		trsHirow = objHirow.transform.Find("All_Rot/Dummy01/TypeB_BeastParts/parm_dummy");
		trsRoki = objRoki.transform.Find("All_Rot/TypeB_BeastParts/reco_dummy");
		trsBurusi = objBurusi.transform.Find("All_Rot/TypeB_BeastParts/reco_dummy");
		trsPion = objPion.transform.Find("All_Rot/TypeB_BeastParts/reco_dummy");
		trsKiniro2 = objKiniro2.transform.Find("Fighter_TypeA/Beast_Rot/TypeA_BeastModel/parm_dummy");
		trsHirow2 = objHirow2.transform.Find("All_Rot/Dummy01/TypeB_BeastParts/reco_dummy");
		trsRoki2 = objRoki2.transform.Find("All_Rot/TypeB_BeastParts/parm_dummy");
		trsBurusi2 = objBurusi2.transform.Find("All_Rot/TypeB_BeastParts/parm_dummy");
		trsPion2 = objPion2.transform.Find("All_Rot/TypeB_BeastParts/parm_dummy");

		// Rider transforms are their prefab roots, so the whole rider model moves when its root is
		// parented.
		trsReco = objReco.transform;
		trsPalm = objPalm.transform;
		trsYuri = objYuri.transform;
		trsMiki = objMiki.transform;
		trsMai = objMai.transform;
		trsKyou = objKyou.transform;
		trsReco2 = objReco2.transform;
		trsPalm2 = objPalm2.transform;
		trsYuri2 = objYuri2.transform;
		trsMiki2 = objMiki2.transform;
		trsMai2 = objMai2.transform;
		trsKyou2 = objKyou2.transform;
		trsReco3 = objReco3.transform;
		trsPalm3 = objPalm3.transform;
		trsYuri3 = objYuri3.transform;
		trsMiki3 = objMiki3.transform;
		trsMai3 = objMai3.transform;
		trsKyou3 = objKyou3.transform;
		trsReco4 = objReco4.transform;
		trsPalm4 = objPalm4.transform;
		trsYuri4 = objYuri4.transform;
		trsMiki4 = objMiki4.transform;
		trsMai4 = objMai4.transform;
		trsKyou4 = objKyou4.transform;
		trsReco5 = objReco5.transform;
		trsPalm5 = objPalm5.transform;
		trsYuri5 = objYuri5.transform;
		trsMiki5 = objMiki5.transform;
		trsMai5 = objMai5.transform;
		trsKyou5 = objKyou5.transform;

		// These ten reads throw a NullReferenceException if any placement field is left unassigned
		// in the Inspector.
		trsRecoKiniro = RecoKiniro.transform;
		trsRecoHirow = RecoHirow.transform;
		trsRecoRoki = RecoRoki.transform;
		trsRecoBurusi = RecoBurusi.transform;
		trsRecoPion = RecoPion.transform;
		trsPalmKiniro = PalmKiniro.transform;
		trsPalmHirow = PalmHirow.transform;
		trsPalmRoki = PalmRoki.transform;
		trsPalmBurusi = PalmBurusi.transform;
		trsPalmPion = PalmPion.transform;

		// ファイターのTransformをビーストの座標に取り付けるポイントの座標にコピーしその子にする
		trsReco.position = trsKiniro.position;
		// Assigning parent keeps the world position just copied from the point, so the rider sits
		// exactly on the point. From then on it follows the point through the mount's animation
		// and the later move and rotation of the mount. Only position is copied, so the rider
		// keeps its own prefab rotation at this moment.
		trsReco.parent = trsKiniro;
		trsYuri.position = trsKiniro.position;
		trsYuri.parent = trsKiniro;
		trsMai.position = trsKiniro.position;
		trsMai.parent = trsKiniro;
		// The Reco group for Hirow goes on the second Hirow copy, because that copy's point was
		// looked up by the reco_dummy path.
		trsReco2.position = trsHirow2.position;
		trsReco2.parent = trsHirow2;
		trsYuri2.position = trsHirow2.position;
		trsYuri2.parent = trsHirow2;
		trsMai2.position = trsHirow2.position;
		trsMai2.parent = trsHirow2;
		trsReco3.position = trsRoki.position;
		trsReco3.parent = trsRoki;
		trsYuri3.position = trsRoki.position;
		trsYuri3.parent = trsRoki;
		trsMai3.position = trsRoki.position;
		trsMai3.parent = trsRoki;
		trsReco4.position = trsBurusi.position;
		trsReco4.parent = trsBurusi;
		trsYuri4.position = trsBurusi.position;
		trsYuri4.parent = trsBurusi;
		trsMai4.position = trsBurusi.position;
		trsMai4.parent = trsBurusi;
		trsReco5.position = trsPion.position;
		trsReco5.parent = trsPion;
		trsYuri5.position = trsPion.position;
		trsYuri5.parent = trsPion;
		trsMai5.position = trsPion.position;
		trsMai5.parent = trsPion;
		// The Palm group starts here: Palm, Miki and Kyou share one point on each of the other
		// five mount instances, with the unnumbered Hirow and the numbered copies of the rest.
		trsPalm.position = trsHirow.position;
		trsPalm.parent = trsHirow;
		trsMiki.position = trsHirow.position;
		trsMiki.parent = trsHirow;
		trsKyou.position = trsHirow.position;
		trsKyou.parent = trsHirow;
		trsPalm2.position = trsKiniro2.position;
		trsPalm2.parent = trsKiniro2;
		trsMiki2.position = trsKiniro2.position;
		trsMiki2.parent = trsKiniro2;
		trsKyou2.position = trsKiniro2.position;
		trsKyou2.parent = trsKiniro2;
		trsPalm3.position = trsRoki2.position;
		trsPalm3.parent = trsRoki2;
		trsMiki3.position = trsRoki2.position;
		trsMiki3.parent = trsRoki2;
		trsKyou3.position = trsRoki2.position;
		trsKyou3.parent = trsRoki2;
		trsPalm4.position = trsBurusi2.position;
		trsPalm4.parent = trsBurusi2;
		trsMiki4.position = trsBurusi2.position;
		trsMiki4.parent = trsBurusi2;
		trsKyou4.position = trsBurusi2.position;
		trsKyou4.parent = trsBurusi2;
		trsPalm5.position = trsPion2.position;
		trsPalm5.parent = trsPion2;
		trsMiki5.position = trsPion2.position;
		trsMiki5.parent = trsPion2;
		trsKyou5.position = trsPion2.position;
		trsKyou5.parent = trsPion2;

		// ビーストを決められた座標に移動する
		objKiniro.transform.position = trsRecoKiniro.position;
		// Mounts are moved only after the riders are parented, so the riders move with them.
		// objHirow2, which carries the Reco group, goes to the RecoHirow slot, and objHirow goes
		// to the PalmHirow slot. Each slot therefore holds the rider group it is named for.
		objHirow2.transform.position = trsRecoHirow.position;
		objRoki.transform.position = trsRecoRoki.position;
		objBurusi.transform.position = trsRecoBurusi.position;
		objPion.transform.position = trsRecoPion.position;
		objKiniro2.transform.position = trsPalmKiniro.position;
		objHirow.transform.position = trsPalmHirow.position;
		objRoki2.transform.position = trsPalmRoki.position;
		objBurusi2.transform.position = trsPalmBurusi.position;
		objPion2.transform.position = trsPalmPion.position;

		// One shared rotation of X 90, Y 180, Z 0 degrees is applied to every mount root. Because
		// the riders are already children, this also turns them around the mount's pivot.
		Quaternion q = new Quaternion();
		q.eulerAngles = new Vector3(90,180,0);
		objKiniro.transform.rotation = q;
		objKiniro2.transform.rotation = q;
		objHirow.transform.rotation = q;
		objHirow2.transform.rotation = q;
		objRoki.transform.rotation = q;
		objRoki2.transform.rotation = q;
		objBurusi.transform.rotation = q;
		objBurusi2.transform.rotation = q;
		objPion.transform.rotation = q;
		objPion2.transform.rotation = q;

		// Yuri, Mai, Miki, Kyouを非表示に
		objYuri.SetActive(false);
		// Only Reco and Palm stay visible. The swap buttons in OnGUI check activeSelf on the first
		// copy of each rider, so exactly one of Reco, Yuri and Mai must be active for that
		// column's button to appear, and likewise for Palm, Miki and Kyou.
		objYuri2.SetActive(false);
		objYuri3.SetActive(false);
		objYuri4.SetActive(false);
		objYuri5.SetActive(false);
		objMai.SetActive(false);
		objMai2.SetActive(false);
		objMai3.SetActive(false);
		objMai4.SetActive(false);
		objMai5.SetActive(false);
		objMiki.SetActive(false);
		objMiki2.SetActive(false);
		objMiki3.SetActive(false);
		objMiki4.SetActive(false);
		objMiki5.SetActive(false);
		objKyou.SetActive(false);
		objKyou2.SetActive(false);
		objKyou3.SetActive(false);
		objKyou4.SetActive(false);
		objKyou5.SetActive(false);
	}
	
	/// <summary>
	/// Unity may call this more than once per frame, for layout and for repaint. GUI.Button returns
	/// true only for the event that completes a click, so each branch body runs once per click. The
	/// buttons form two rows of three 120x40 rectangles at y 0 and y 50.
	/// </summary>
	private void OnGUI()
	{
		// Animationコンポーネントには"Play"オートが指定されていない状態なので、
		// プログラムからPlayを指示してやらないと再生されない。
		if(GUI.Button(new Rect(0, 0, 120, 40), "idle")) 
		{
			// Only the first Kiniro copy is checked, and its result decides the action for all
			// forty objects. If Idle on that copy ended or was replaced by another clip, the click
			// plays Idle everywhere instead of stopping it. GetComponent returns null on a prefab
			// without an Animation component, and the call then throws.
			if(objKiniro.GetComponent<Animation>().IsPlaying("Idle")) 
			{
				// 行っていたアニメーションを止めて表示をidleに戻す
				objKiniro.GetComponent<Animation>().Stop("Idle");
				objReco.GetComponent<Animation>().Stop("Idle");
				objYuri.GetComponent<Animation>().Stop("Idle");
				objMai.GetComponent<Animation>().Stop("Idle");
				objHirow.GetComponent<Animation>().Stop("Idle");
				objPalm.GetComponent<Animation>().Stop("Idle");
				objMiki.GetComponent<Animation>().Stop("Idle");
				objKyou.GetComponent<Animation>().Stop("Idle");
				objKiniro2.GetComponent<Animation>().Stop("Idle");
				objReco2.GetComponent<Animation>().Stop("Idle");
				objYuri2.GetComponent<Animation>().Stop("Idle");
				objMai2.GetComponent<Animation>().Stop("Idle");
				objHirow2.GetComponent<Animation>().Stop("Idle");
				objPalm2.GetComponent<Animation>().Stop("Idle");
				objMiki2.GetComponent<Animation>().Stop("Idle");
				objKyou2.GetComponent<Animation>().Stop("Idle");
				objRoki.GetComponent<Animation>().Stop("Idle");
				objReco3.GetComponent<Animation>().Stop("Idle");
				objYuri3.GetComponent<Animation>().Stop("Idle");
				objMai3.GetComponent<Animation>().Stop("Idle");
				objRoki2.GetComponent<Animation>().Stop("Idle");
				objPalm3.GetComponent<Animation>().Stop("Idle");
				objMiki3.GetComponent<Animation>().Stop("Idle");
				objKyou3.GetComponent<Animation>().Stop("Idle");
				objBurusi.GetComponent<Animation>().Stop("Idle");
				objReco4.GetComponent<Animation>().Stop("Idle");
				objYuri4.GetComponent<Animation>().Stop("Idle");
				objMai4.GetComponent<Animation>().Stop("Idle");
				objBurusi2.GetComponent<Animation>().Stop("Idle");
				objPalm4.GetComponent<Animation>().Stop("Idle");
				objMiki4.GetComponent<Animation>().Stop("Idle");
				objKyou4.GetComponent<Animation>().Stop("Idle");
				objPion.GetComponent<Animation>().Stop("Idle");
				objReco5.GetComponent<Animation>().Stop("Idle");
				objYuri5.GetComponent<Animation>().Stop("Idle");
				objMai5.GetComponent<Animation>().Stop("Idle");
				objPion2.GetComponent<Animation>().Stop("Idle");
				objPalm5.GetComponent<Animation>().Stop("Idle");
				objMiki5.GetComponent<Animation>().Stop("Idle");
				objKyou5.GetComponent<Animation>().Stop("Idle");
			}
			else
			{
				// 指定されたアニメーションを開始する
				objKiniro.GetComponent<Animation>().Play("Idle");
				// Play with no mode argument uses StopSameLayer. It stops whatever clip was
				// running on that object's layer and starts Idle from the beginning. Inactive
				// alternate riders are included, so all forty instances receive the same clip.
				objReco.GetComponent<Animation>().Play("Idle");
				objYuri.GetComponent<Animation>().Play("Idle");
				objMai.GetComponent<Animation>().Play("Idle");
				objHirow.GetComponent<Animation>().Play("Idle");
				objPalm.GetComponent<Animation>().Play("Idle");
				objMiki.GetComponent<Animation>().Play("Idle");
				objKyou.GetComponent<Animation>().Play("Idle");
				objKiniro2.GetComponent<Animation>().Play("Idle");
				objReco2.GetComponent<Animation>().Play("Idle");
				objYuri2.GetComponent<Animation>().Play("Idle");
				objMai2.GetComponent<Animation>().Play("Idle");
				objHirow2.GetComponent<Animation>().Play("Idle");
				objPalm2.GetComponent<Animation>().Play("Idle");
				objMiki2.GetComponent<Animation>().Play("Idle");
				objKyou2.GetComponent<Animation>().Play("Idle");
				objRoki.GetComponent<Animation>().Play("Idle");
				objReco3.GetComponent<Animation>().Play("Idle");
				objYuri3.GetComponent<Animation>().Play("Idle");
				objMai3.GetComponent<Animation>().Play("Idle");
				objRoki2.GetComponent<Animation>().Play("Idle");
				objPalm3.GetComponent<Animation>().Play("Idle");
				objMiki3.GetComponent<Animation>().Play("Idle");
				objKyou3.GetComponent<Animation>().Play("Idle");
				objBurusi.GetComponent<Animation>().Play("Idle");
				objReco4.GetComponent<Animation>().Play("Idle");
				objYuri4.GetComponent<Animation>().Play("Idle");
				objMai4.GetComponent<Animation>().Play("Idle");
				objBurusi2.GetComponent<Animation>().Play("Idle");
				objPalm4.GetComponent<Animation>().Play("Idle");
				objMiki4.GetComponent<Animation>().Play("Idle");
				objKyou4.GetComponent<Animation>().Play("Idle");
				objPion.GetComponent<Animation>().Play("Idle");
				objReco5.GetComponent<Animation>().Play("Idle");
				objYuri5.GetComponent<Animation>().Play("Idle");
				objMai5.GetComponent<Animation>().Play("Idle");
				objPion2.GetComponent<Animation>().Play("Idle");
				objPalm5.GetComponent<Animation>().Play("Idle");
				objMiki5.GetComponent<Animation>().Play("Idle");
				objKyou5.GetComponent<Animation>().Play("Idle");

			}
			// Any of the three top-row clips returns the second row to showing BombAttack, even if
			// BombAttackBack was never played.
			bombAttackMode = 0;
		}
		if(GUI.Button(new Rect(130, 0, 120, 40), "Opening")) 
		{
			// 指定されたアニメーションを開始する
			objKiniro.GetComponent<Animation>().Play("Opening");
			// Opening always restarts on every click, unlike the idle button, which toggles.
			objReco.GetComponent<Animation>().Play("Opening");
			objYuri.GetComponent<Animation>().Play("Opening");
			objMai.GetComponent<Animation>().Play("Opening");
			objHirow.GetComponent<Animation>().Play("Opening");
			objPalm.GetComponent<Animation>().Play("Opening");
			objMiki.GetComponent<Animation>().Play("Opening");
			objKyou.GetComponent<Animation>().Play("Opening");
			objKiniro2.GetComponent<Animation>().Play("Opening");
			objReco2.GetComponent<Animation>().Play("Opening");
			objYuri2.GetComponent<Animation>().Play("Opening");
			objMai2.GetComponent<Animation>().Play("Opening");
			objHirow2.GetComponent<Animation>().Play("Opening");
			objPalm2.GetComponent<Animation>().Play("Opening");
			objMiki2.GetComponent<Animation>().Play("Opening");
			objKyou2.GetComponent<Animation>().Play("Opening");
			objRoki.GetComponent<Animation>().Play("Opening");
			objReco3.GetComponent<Animation>().Play("Opening");
			objYuri3.GetComponent<Animation>().Play("Opening");
			objMai3.GetComponent<Animation>().Play("Opening");
			objRoki2.GetComponent<Animation>().Play("Opening");
			objPalm3.GetComponent<Animation>().Play("Opening");
			objMiki3.GetComponent<Animation>().Play("Opening");
			objKyou3.GetComponent<Animation>().Play("Opening");
			objBurusi.GetComponent<Animation>().Play("Opening");
			objReco4.GetComponent<Animation>().Play("Opening");
			objYuri4.GetComponent<Animation>().Play("Opening");
			objMai4.GetComponent<Animation>().Play("Opening");
			objBurusi2.GetComponent<Animation>().Play("Opening");
			objPalm4.GetComponent<Animation>().Play("Opening");
			objMiki4.GetComponent<Animation>().Play("Opening");
			objKyou4.GetComponent<Animation>().Play("Opening");
			objPion.GetComponent<Animation>().Play("Opening");
			objReco5.GetComponent<Animation>().Play("Opening");
			objYuri5.GetComponent<Animation>().Play("Opening");
			objMai5.GetComponent<Animation>().Play("Opening");
			objPion2.GetComponent<Animation>().Play("Opening");
			objPalm5.GetComponent<Animation>().Play("Opening");
			objMiki5.GetComponent<Animation>().Play("Opening");
			objKyou5.GetComponent<Animation>().Play("Opening");
			bombAttackMode = 0;
		}
		// Die is played like Opening, on all mounts and riders including hidden ones, and it
		// resets bombAttackMode.
		if(GUI.Button(new Rect(260, 0, 120, 40), "Die")) 
		{
			// 指定されたアニメーションを開始する
			objKiniro.GetComponent<Animation>().Play("Die");
			objReco.GetComponent<Animation>().Play("Die");
			objYuri.GetComponent<Animation>().Play("Die");
			objMai.GetComponent<Animation>().Play("Die");
			objHirow.GetComponent<Animation>().Play("Die");
			objPalm.GetComponent<Animation>().Play("Die");
			objMiki.GetComponent<Animation>().Play("Die");
			objKyou.GetComponent<Animation>().Play("Die");
			objKiniro2.GetComponent<Animation>().Play("Die");
			objReco2.GetComponent<Animation>().Play("Die");
			objYuri2.GetComponent<Animation>().Play("Die");
			objMai2.GetComponent<Animation>().Play("Die");
			objHirow2.GetComponent<Animation>().Play("Die");
			objPalm2.GetComponent<Animation>().Play("Die");
			objMiki2.GetComponent<Animation>().Play("Die");
			objKyou2.GetComponent<Animation>().Play("Die");
			objRoki.GetComponent<Animation>().Play("Die");
			objReco3.GetComponent<Animation>().Play("Die");
			objYuri3.GetComponent<Animation>().Play("Die");
			objMai3.GetComponent<Animation>().Play("Die");
			objRoki2.GetComponent<Animation>().Play("Die");
			objPalm3.GetComponent<Animation>().Play("Die");
			objMiki3.GetComponent<Animation>().Play("Die");
			objKyou3.GetComponent<Animation>().Play("Die");
			objBurusi.GetComponent<Animation>().Play("Die");
			objReco4.GetComponent<Animation>().Play("Die");
			objYuri4.GetComponent<Animation>().Play("Die");
			objMai4.GetComponent<Animation>().Play("Die");
			objBurusi2.GetComponent<Animation>().Play("Die");
			objPalm4.GetComponent<Animation>().Play("Die");
			objMiki4.GetComponent<Animation>().Play("Die");
			objKyou4.GetComponent<Animation>().Play("Die");
			objPion.GetComponent<Animation>().Play("Die");
			objReco5.GetComponent<Animation>().Play("Die");
			objYuri5.GetComponent<Animation>().Play("Die");
			objMai5.GetComponent<Animation>().Play("Die");
			objPion2.GetComponent<Animation>().Play("Die");
			objPalm5.GetComponent<Animation>().Play("Die");
			objMiki5.GetComponent<Animation>().Play("Die");
			objKyou5.GetComponent<Animation>().Play("Die");
			bombAttackMode = 0;
		}
        // 攻撃系アニメーションをおこなったとき、攻撃受け系で再生できないように制限
		if (bombAttackMode == 0 && GUI.Button (new Rect (0, 50, 120, 40), "BombAttack")) {
			// 指定されたアニメーションを開始する
			objKiniro.GetComponent<Animation>().Play("BombAttack");
			// Because the condition is checked before GUI.Button, only one of this pair is drawn
			// at (0,50) in any event. Its label shows which clip the next click plays.
			objReco.GetComponent<Animation>().Play("BombAttack");
			objYuri.GetComponent<Animation>().Play("BombAttack");
			objMai.GetComponent<Animation>().Play("BombAttack");
			objHirow.GetComponent<Animation>().Play("BombAttack");
			objPalm.GetComponent<Animation>().Play("BombAttack");
			objMiki.GetComponent<Animation>().Play("BombAttack");
			objKyou.GetComponent<Animation>().Play("BombAttack");
			objKiniro2.GetComponent<Animation>().Play("BombAttack");
			objReco2.GetComponent<Animation>().Play("BombAttack");
			objYuri2.GetComponent<Animation>().Play("BombAttack");
			objMai2.GetComponent<Animation>().Play("BombAttack");
			objHirow2.GetComponent<Animation>().Play("BombAttack");
			objPalm2.GetComponent<Animation>().Play("BombAttack");
			objMiki2.GetComponent<Animation>().Play("BombAttack");
			objKyou2.GetComponent<Animation>().Play("BombAttack");
			objRoki.GetComponent<Animation>().Play("BombAttack");
			objReco3.GetComponent<Animation>().Play("BombAttack");
			objYuri3.GetComponent<Animation>().Play("BombAttack");
			objMai3.GetComponent<Animation>().Play("BombAttack");
			objRoki2.GetComponent<Animation>().Play("BombAttack");
			objPalm3.GetComponent<Animation>().Play("BombAttack");
			objMiki3.GetComponent<Animation>().Play("BombAttack");
			objKyou3.GetComponent<Animation>().Play("BombAttack");
			objBurusi.GetComponent<Animation>().Play("BombAttack");
			objReco4.GetComponent<Animation>().Play("BombAttack");
			objYuri4.GetComponent<Animation>().Play("BombAttack");
			objMai4.GetComponent<Animation>().Play("BombAttack");
			objBurusi2.GetComponent<Animation>().Play("BombAttack");
			objPalm4.GetComponent<Animation>().Play("BombAttack");
			objMiki4.GetComponent<Animation>().Play("BombAttack");
			objKyou4.GetComponent<Animation>().Play("BombAttack");
			objPion.GetComponent<Animation>().Play("BombAttack");
			objReco5.GetComponent<Animation>().Play("BombAttack");
			objYuri5.GetComponent<Animation>().Play("BombAttack");
			objMai5.GetComponent<Animation>().Play("BombAttack");
			objPion2.GetComponent<Animation>().Play("BombAttack");
			objPalm5.GetComponent<Animation>().Play("BombAttack");
			objMiki5.GetComponent<Animation>().Play("BombAttack");
			objKyou5.GetComponent<Animation>().Play("BombAttack");
			// Setting 1 makes the else-if branch below draw BombAttackBack in this same spot from
			// the next GUI event on.
			bombAttackMode = 1;
		} else if (bombAttackMode == 1 && GUI.Button(new Rect(0, 50, 120, 40), "BombAttackBack")) {
			// 指定されたアニメーションを開始する
			objKiniro.GetComponent<Animation>().Play("BombAttackBack");
			objReco.GetComponent<Animation>().Play("BombAttackBack");
			objYuri.GetComponent<Animation>().Play("BombAttackBack");
			objMai.GetComponent<Animation>().Play("BombAttackBack");
			objHirow.GetComponent<Animation>().Play("BombAttackBack");
			objPalm.GetComponent<Animation>().Play("BombAttackBack");
			objMiki.GetComponent<Animation>().Play("BombAttackBack");
			objKyou.GetComponent<Animation>().Play("BombAttackBack");
			objKiniro2.GetComponent<Animation>().Play("BombAttackBack");
			objReco2.GetComponent<Animation>().Play("BombAttackBack");
			objYuri2.GetComponent<Animation>().Play("BombAttackBack");
			objMai2.GetComponent<Animation>().Play("BombAttackBack");
			objHirow2.GetComponent<Animation>().Play("BombAttackBack");
			objPalm2.GetComponent<Animation>().Play("BombAttackBack");
			objMiki2.GetComponent<Animation>().Play("BombAttackBack");
			objKyou2.GetComponent<Animation>().Play("BombAttackBack");
			objRoki.GetComponent<Animation>().Play("BombAttackBack");
			objReco3.GetComponent<Animation>().Play("BombAttackBack");
			objYuri3.GetComponent<Animation>().Play("BombAttackBack");
			objMai3.GetComponent<Animation>().Play("BombAttackBack");
			objRoki2.GetComponent<Animation>().Play("BombAttackBack");
			objPalm3.GetComponent<Animation>().Play("BombAttackBack");
			objMiki3.GetComponent<Animation>().Play("BombAttackBack");
			objKyou3.GetComponent<Animation>().Play("BombAttackBack");
			objBurusi.GetComponent<Animation>().Play("BombAttackBack");
			objReco4.GetComponent<Animation>().Play("BombAttackBack");
			objYuri4.GetComponent<Animation>().Play("BombAttackBack");
			objMai4.GetComponent<Animation>().Play("BombAttackBack");
			objBurusi2.GetComponent<Animation>().Play("BombAttackBack");
			objPalm4.GetComponent<Animation>().Play("BombAttackBack");
			objMiki4.GetComponent<Animation>().Play("BombAttackBack");
			objKyou4.GetComponent<Animation>().Play("BombAttackBack");
			objPion.GetComponent<Animation>().Play("BombAttackBack");
			objReco5.GetComponent<Animation>().Play("BombAttackBack");
			objYuri5.GetComponent<Animation>().Play("BombAttackBack");
			objMai5.GetComponent<Animation>().Play("BombAttackBack");
			objPion2.GetComponent<Animation>().Play("BombAttackBack");
			objPalm5.GetComponent<Animation>().Play("BombAttackBack");
			objMiki5.GetComponent<Animation>().Play("BombAttackBack");
			objKyou5.GetComponent<Animation>().Play("BombAttackBack");
			// Back to 0, so the BombAttack button reappears.
			bombAttackMode = 0;
		}
		// Swaps the rider group cycle Reco to Yuri to Mai to Reco, using the state of the first
		// copy for all five. The if/else-if chain with && draws exactly one button at (130,50),
		// labelled with the rider the click will switch to.
		if(objReco.activeSelf && GUI.Button(new Rect(130, 50, 120, 40), "Yuri")) 
		{
			// The current rider is hidden on all five mounts and the next one is shown. Because
			// the condition checks only objReco, all five copies have to switch together to keep
			// the test valid for the whole set.
			objReco.SetActive(false);
			objReco2.SetActive(false);
			objReco3.SetActive(false);
			objReco4.SetActive(false);
			objReco5.SetActive(false);
			objYuri.SetActive(true);
			objYuri2.SetActive(true);
			objYuri3.SetActive(true);
			objYuri4.SetActive(true);
			objYuri5.SetActive(true);
		} 
		else if(objYuri.activeSelf && GUI.Button(new Rect(130, 50, 120, 40), "Mai")) 
		{
			// Yuri to Mai works the same way. Once objMai is active, the next event draws the Reco
			// button.
			objYuri.SetActive(false);
			objYuri2.SetActive(false);
			objYuri3.SetActive(false);
			objYuri4.SetActive(false);
			objYuri5.SetActive(false);
			objMai.SetActive(true);
			objMai2.SetActive(true);
			objMai3.SetActive(true);
			objMai4.SetActive(true);
			objMai5.SetActive(true);
		}
		else if(objMai.activeSelf && GUI.Button(new Rect(130, 50, 120, 40), "Reco")) 
		{
			// Closes the cycle back to Reco, so repeated clicks keep rotating through the three
			// riders.
			objMai.SetActive(false);
			objMai2.SetActive(false);
			objMai3.SetActive(false);
			objMai4.SetActive(false);
			objMai5.SetActive(false);
			objReco.SetActive(true);
			objReco2.SetActive(true);
			objReco3.SetActive(true);
			objReco4.SetActive(true);
			objReco5.SetActive(true);
		}
		// Second column at (260,50): Palm to Miki to Kyou to Palm, keyed on the first copy of each
		// rider, exactly like the Reco column.
		if(objPalm.activeSelf && GUI.Button(new Rect(260, 50, 120, 40), "Miki")) 
		{
			objPalm.SetActive(false);
			objPalm2.SetActive(false);
			objPalm3.SetActive(false);
			objPalm4.SetActive(false);
			objPalm5.SetActive(false);
			objMiki.SetActive(true);
			objMiki2.SetActive(true);
			objMiki3.SetActive(true);
			objMiki4.SetActive(true);
			objMiki5.SetActive(true);
		}
		else if(objMiki.activeSelf && GUI.Button(new Rect(260, 50, 120, 40), "Kyou")) 
		{
			// Kyou is shown before Miki is hidden. Both changes happen in the same event, so
			// nothing is drawn between them and the order makes no visible difference.
			objKyou.SetActive(true);
			objKyou2.SetActive(true);
			objKyou3.SetActive(true);
			objKyou4.SetActive(true);
			objKyou5.SetActive(true);
			objMiki.SetActive(false);
			objMiki2.SetActive(false);
			objMiki3.SetActive(false);
			objMiki4.SetActive(false);
			objMiki5.SetActive(false);
		}
		else if(objKyou.activeSelf && GUI.Button(new Rect(260, 50, 120, 40), "Palm")) 
		{
			// Returns to Palm. The next GUI event sees objPalm active and draws the Miki button
			// again.
			objPalm.SetActive(true);
			objPalm2.SetActive(true);
			objPalm3.SetActive(true);
			objPalm4.SetActive(true);
			objPalm5.SetActive(true);
			objKyou.SetActive(false);
			objKyou2.SetActive(false);
			objKyou3.SetActive(false);
			objKyou4.SetActive(false);
			objKyou5.SetActive(false);
		}
		
		
	}
}
