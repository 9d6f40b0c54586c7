/*
 * Drives a vertically scrolling radish stage by moving a set of radish segment renderers down each
 * step and recycling any segment that falls below the view. A recycled segment is cleared of its
 * old blocks, given the next stage block, and moved back up by three segment spacings. A
 * RadishState progression (White, ChangeGreen, Green, ChangeEnd, End, with NonScrollable halting
 * everything) picks the body sprite for each recycled segment and makes the top segment the goal
 * line. Initialize must run before Scroll, and when the gorilla is enabled LoadGorilla's callback
 * must have set the gorilla before scrolling. EdgeCollider2D outlines built from sprite vertices
 * are kept and queried by FindAdsorptionPositionAndAngle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class RadishManager : SingletonMonoBehaviour<RadishManager>
{
	/// <summary>
	/// ステージデータ
	/// </summary>
	private StageData myStageData;

	/// <summary>
	/// ゴリラの画像
	/// </summary>
	public Image gorillaIconImage;

	/// <summary>
	/// ダイコンのスプライトレンダー
	/// </summary>
	public SpriteRenderer[] radishSpriteRenderers;

	/// <summary>
	/// 地面のスプライトレンダー
	/// </summary>
	public SpriteRenderer[] groundSpriteRenderers;

	/// <summary>
	/// ヅラのスプライト
	/// </summary>
	public SpriteRenderer wigSpriteRender;

	/// <summary>
	/// ネクタイのスプライト
	/// </summary>
	public SpriteRenderer tieSpriteRender;

	/// <summary>
	/// ゴリラのヅラスプライト
	/// </summary>
	public SpriteRenderer wigTSpriteRender;

	/// <summary>
	/// ライトのスプライト
	/// </summary>
	public SpriteRenderer lightSpriteRender;

	/// <summary>
	/// 遠景オブジェクト
	/// </summary>
	public Transform[] farGroundObjects;

	/// <summary>
	/// 地面のオブジェクト
	/// </summary>
	public Transform[] groundObjects;

	/// <summary>
	/// アイテムレベル
	/// </summary>
	public ItemLevel itemLevelPrefab;

	/// <summary>
	/// すずめのプレハブ
	/// </summary>
	[Header("すずめPrefab")]
	public Sparrow sparrowPrefab;

	/// <summary>
	/// すずめの親
	/// </summary>
	public Transform sparrowView;

	/// <summary>
	/// 障害物発生下限位置
	/// </summary>
	[Header("障害物発生下限位置")]
	public float spawnObstaclePositionYMin = 4f;

	/// <summary>
	/// 遠景オブジェクト
	/// </summary>
	[Header("遠景オブジェクト係数")]
	public float farGroundCoefficient = 0.25f;

	/// <summary>
	/// Sparrows created by InstantiateSparrow; ScrollGoal moves them and skips entries that have
	/// since been destroyed.
	/// </summary>
	List<Transform> sparrowObjects;
	/// <summary>
	/// Colliders added disabled to ground and radish renderers; only their points are read, as
	/// shape data for FindAdsorptionPositionAndAngle.
	/// </summary>
	List<EdgeCollider2D> edgeColliders = new List<EdgeCollider2D>();

	/// <summary>
	/// スクロールしたダイコンの数
	/// </summary>
	private int scrollRadishCount;

	/// <summary>
	/// ゴリラ
	/// </summary>
	private Gorilla gorilla;

	/// <summary>
	/// ダイコンのステート
	/// </summary>
	private RadishState state;

	/// <summary>
	/// スプライト同士の距離
	/// </summary>
	private float radishDistance;

	/// <summary>
	/// スクロールした高さ
	/// </summary>
	private float totalScrollHeight;

	/// <summary>
	/// すずめの発生間隔
	/// </summary>
	private float sparrowInterval;

	/// <summary>
	/// すずめの発生限界距離
	/// </summary>
	private float nextSparrowSpawnHeight = float.MaxValue;

	/// <summary>
	/// 発生させたすずめの数
	/// </summary>
	private int spawnedSparrowCount;

	/// <summary>
	/// ゴール地点
	/// </summary>
	private Transform goalLine;

	/// <summary>
	/// スクロールしたダイコンの数
	/// </summary>
	public int ScrollRadishCount
	{
		get
		{
			return scrollRadishCount;
		}
	}

	/// <summary>
	/// ゴリラの位置
	/// </summary>
	public float GorillaPositionY
	{
		get
		{
			// Falls back to -10 while no gorilla has been created.
			return gorilla ? gorilla.transform.position.y : -10f;
		}
	}

	/// <summary>
	/// スクロールした高さ
	/// </summary>
	public float TotalScrollHeight
	{
		get
		{
			return totalScrollHeight;
		}
	}

	/// <summary>
	/// ゴール判定
	/// </summary>
	public float GoalLinePositionY
	{
		get
		{
			if (goalLine)
			{
				// The goal sits half a segment spacing below the top segment's position.
				return goalLine.position.y - radishDistance * 0.5f;
			}
			// Before the top segment exists, MaxValue keeps any comparison against the goal from
			// passing.
			return float.MaxValue;
		}
	}

	/// <summary>
	/// てっぺんの位置
	/// </summary>
	public Vector2 RadishTopPosition
	{
		get
		{
			// goalLine is only set when the ChangeEnd segment is teleported, so reading this
			// earlier throws.
			return goalLine.position.AddX(-2f).AddY(-0.2f);
		}
	}

	/// <summary>
	/// 大根の根のスプライト
	/// </summary>
	Sprite radishBodyRoot;

	/// <summary>
	/// 大根の通常のスプライト
	/// </summary>
	Sprite radishBodyNormal;

	/// <summary>
	/// 大根の緑になり始めのスプライト
	/// </summary>
	Sprite radishBodyBeginGreen;

	/// <summary>
	/// 大根の緑のスプライト
	/// </summary>
	Sprite radishBodyGreen;

	/// <summary>
	/// 大根のてっぺんのスプライト
	/// </summary>
	Sprite radishBodyTop;

	void Awake()
	{
		if (CheckInstance())
		{
		}
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Initialize(StageData stageData)
	{
		myStageData = stageData;

		//ラディッシュ素材ロード
		LoadRadishBody(stageData);

		// Needs at least two radish renderers and assumes they are evenly spaced vertically.
		radishDistance = Mathf.Abs(radishSpriteRenderers[0].transform.position.y - radishSpriteRenderers[1].transform.position.y);

		if (stageData.sparrowCount > 0)
		{
			// Spreads sparrows evenly over the stage above the lower limit, e.g. Height 100, limit
			// 4 and 3 sparrows give interval 24 and spawns at 28, 52 and 76.
			sparrowInterval = (stageData.Height - spawnObstaclePositionYMin) / (stageData.sparrowCount + 1);
			nextSparrowSpawnHeight = spawnObstaclePositionYMin + sparrowInterval;
		}

		wigSpriteRender.sprite = stageData.RadishSpriteData.wig;
		sparrowObjects = new List<Transform>();
	}

	/// <summary>
	/// ラディッシュのボディのロード
	/// </summary>
	/// <param name="stageData">Stage data.</param>
	void LoadRadishBody(StageData stageData)
	{
		// Sprites for the body are picked per radish type from its own asset bundle path.
		string path = "RadishBody/" + stageData.RadishSpriteData.radishType;
		SingletonMonoBehaviour<AssetBundleManager>.Instance.LoadAsset(path, (assetLoader) =>
		{
			radishBodyRoot = assetLoader.LoadAsset<Sprite>("Root");

			radishBodyNormal = assetLoader.LoadAsset<Sprite>("Normal");
			radishBodyBeginGreen = assetLoader.LoadAsset<Sprite>("BeginGreen");
			radishBodyGreen = assetLoader.LoadAsset<Sprite>("Green");
			radishBodyTop = assetLoader.LoadAsset<Sprite>("Top");
			tieSpriteRender.sprite = assetLoader.LoadAsset<Sprite>("Tie");
			if (stageData.RadishSpriteData.isSudou)
			{
				wigTSpriteRender.sprite = assetLoader.LoadAsset<Sprite>("Wig");
			}
			// Every segment and its child renderers start with the normal body sprite.
			foreach (var sr in radishSpriteRenderers)
			{
				sr.sprite = radishBodyNormal;
				sr.transform.FindAllChildComponent<SpriteRenderer>(child =>
				{
					child.sprite = radishBodyNormal;
				});
			}
			foreach (var sr in groundSpriteRenderers)
			{
				sr.sprite = radishBodyRoot;
				// 衝突判定用のEdgeColliderを保存しておく
				var edgeCollider = sr.gameObject.AddComponent<EdgeCollider2D>();
				edgeCollider.enabled = false;
				edgeCollider.points = VerticesToPoints(sr.sprite.vertices);
				edgeColliders.Add(edgeCollider);
			}
		});
	}

	/// <summary>
        /// スプライトの頂点情報からEdgeColliderの座標データを作成する
	/// </summary>
	/// <returns>The to points.</returns>
	/// <param name="vertices">Vertices.</param>
	Vector2[] VerticesToPoints(Vector2[] vertices)
	{
		// 配列の要素数
		var count = 0;
		// Only vertices with x below -2 are used for the outline.
		foreach (var v in vertices)
		{
			if (v.x < -2f)
			{
				count++;
			}
		}

		Vector2[] points = new Vector2[count];
		var minus_y = 10f;
		var j = 0;
		// Each pass picks the highest vertex strictly below the previous pick, so points come out
		// sorted by descending y with duplicate heights collapsed; once a pass finds nothing,
		// later passes cannot either, so the filled entries are contiguous and j counts them. Only
		// y values inside (-10, 10) can be chosen. E.g. y values 3, 1, 3, -2 give 3, 1, -2 and the
		// array is trimmed from 4 to 3.
		for (var i = 0; i < count; i++)
		{
			var max_y = -10f;
			var max_v = Vector2.zero;
			var found = false;
			foreach (var v in vertices)
			{
				if (v.x < -2f && v.y < minus_y && max_y < v.y)
				{
					max_y = v.y;
					max_v = v;
					found = true;
				}
			}
			if (found)
			{
				j++;
				minus_y = max_v.y;
				points[i] = max_v;
			}
		}

		Array.Resize(ref points, j);

		return Smoothing(points);
	}

	/// <summary>
	/// 平滑化
	/// </summary>
	/// <returns>The to points.</returns>
	/// <param name="vectors">Vectors.</param>
	Vector2[] Smoothing(Vector2[] vectors)
	{
		// Works in place and needs at least one point. Each interior point's x becomes the mean of
		// its own x and a y-weighted mix of its neighbours' x; e.g. (0,2), (1,1), (4,0) gives
		// diffs 1 and 1, so x = (0 + 1 + 2) / 2 = 1.5. preVector holds the unsmoothed copy, and
		// strictly decreasing y keeps diffSum above zero.
		var arrayCount = vectors.Length;
		var preVector = vectors[0];

		for (var i = 1; i < arrayCount - 1; i++)
		{
			var postVector = vectors[i];
			var diff1 = preVector.y - vectors[i].y;
			var diff2 = vectors[i].y - vectors[i + 1].y;
			var diffSum = diff1 + diff2;
			vectors[i].x = (preVector.x * diff2 / diffSum + vectors[i].x + vectors[i + 1].x * diff1 / diffSum) * 0.5f;
			preVector = postVector;
		}
		return vectors;
	}

	/// <summary>
	/// ゴリラのロード
	/// </summary>
	public void LoadGorilla()
	{
		if (!myStageData.enabledGorilla)
		{
			return;
		}

		string path = "Gorilla/" + "Normal";
		SingletonMonoBehaviour<AssetBundleManager>.Instance.LoadAsset(path, assetLoader =>
		{
			gorilla = Instantiate(assetLoader.LoadAsset<GameObject>("Gorilla")).GetComponent<Gorilla>();
			// The gorilla is moved into this object's scene and parented here so it follows this
			// manager.
			SceneManager.MoveGameObjectToScene(gorilla.gameObject, gameObject.scene);
			gorilla.transform.parent = transform;
			gorilla.Initialize(myStageData.gorillaSpeedLevel);
		});
	}

	/// <summary>
	/// スクロール
	/// </summary>
	/// <param name="scrollHeight">Scroll height.</param>
	public void Scroll(float scrollHeight)
	{
		// Once the goal is reached nothing moves and the total height stops growing.
		if (state == RadishState.NonScrollable)
		{
			return;
		}
		totalScrollHeight += scrollHeight;

		var ratio = totalScrollHeight / myStageData.Height;

		switch (state)
		{
			case RadishState.White:
				// Turns green once half the blocks have been placed (integer division, so 7 blocks
				// switch at 3); Teleport turns ChangeGreen into Green on the next recycled
				// segment.
				if (scrollRadishCount >= myStageData.StageBlockCount / 2)
				{
					state = RadishState.ChangeGreen;
				}
				break;
			case RadishState.Green:
				// Once the whole stage height has scrolled, the next recycled segment becomes the
				// top.
				if (ratio >= 1f)
				{
					state = RadishState.ChangeEnd;
				}
				break;
		}

		// At most one sparrow spawns per call, even if a large step crosses several spawn heights.
		if (totalScrollHeight >= nextSparrowSpawnHeight
		    && spawnedSparrowCount < myStageData.sparrowCount)
		{
			spawnedSparrowCount++;
			nextSparrowSpawnHeight += sparrowInterval;
			InstantiateSparrow(-5f, 0f);
		}

		ScrollObjects(scrollHeight);
	}

	/// <summary>
	/// それぞれのオブジェクトのスクロール
	/// </summary>
	/// <param name="scrollHeight">Scroll height.</param>
	void ScrollObjects(float scrollHeight)
	{
		// ゴール位置判定
		if (goalLine)
		{
			// Checks the goal with this step already subtracted, so scrolling stops before the
			// goal would pass below zero.
			if (goalLine.position.y - scrollHeight <= 0f)
			{
				state = RadishState.NonScrollable;
			}
		}

		// When the goal is reached no segment moves at all in this step.
		foreach (var radish in radishSpriteRenderers)
		{
			// ゴール位置に到達していれば、スクロール処理をしない
			if (state == RadishState.NonScrollable)
			{
				break;
			}
			ScrollRadish(radish, scrollHeight);
		}

		foreach (var obj in groundObjects)
		{
			obj.AddPositionY(-scrollHeight);
		}

		foreach (var obj in farGroundObjects)
		{
			// Parallax: with coefficient 0.25 and a step of 1, the back layer moves 0.2, the
			// middle 0.225 and other far layers 0.25.
			if (obj.name == "BackGroundBack")
			{
				obj.AddPositionY(-scrollHeight * farGroundCoefficient * 0.8f);
			} else if (obj.name == "BackGroundMiddle")
			{
				obj.AddPositionY(-scrollHeight * farGroundCoefficient * 0.9f);
			} else
			{
				obj.AddPositionY(-scrollHeight * farGroundCoefficient);
			}

		}

		// Requires the gorilla to have been created when it is enabled.
		if (!myStageData.enabledGorilla)
		{
			return;
		}
		// ゴリラのスクロール
		gorilla.transform.AddPositionY(-scrollHeight);
	}

	/// <summary>
	/// それぞれのダイコンのスクロール
	/// </summary>
	/// <param name="radish">Radish.</param>
	/// <param name="scrollHeight">Scroll height.</param>
	void ScrollRadish(SpriteRenderer radish, float scrollHeight)
	{
		radish.transform.AddPositionY(-scrollHeight);

		// A segment is recycled once it drops below -1.5 spacings, e.g. below -6 when the spacing
		// is 4.
		if (radish.transform.position.y >= -radishDistance * 1.5f)
		{
			return;
		}

		TeleportRadish(radish);

	}

	/// <summary>
	/// ゴールした時のスクロール
	/// </summary>
	/// <param name="delta">Delta.</param>
	public void ScrollGoal(float delta)
	{
		// During the goal sequence segments move down 11 and left 5.2 units per second, the top
		// segment is held at no lower than -4.2 and no further left than -0.1, and the gorilla
		// falls at twice the scroll speed.
		const float speed = 11f;
		const float positionX = 5.2f;
		var scrollHeight = speed * delta;
		var scrollVelocity = positionX * delta;
		foreach (var radish in radishSpriteRenderers)
		{
			// ゴール位置に到達していれば、スクロール処理をしない
			if (state == RadishState.NonScrollable)
			{
				break;
			}
			ScrollRadish(radish, scrollHeight);
			radish.transform.AddPositionX(-scrollVelocity);
			if (radish.sprite == radishBodyTop)
			{
				if (radish.transform.position.y < -4.2f)
				{
					radish.transform.SetPositionY(-4.2f);
				}
				if (radish.transform.position.x < -0.1f)
				{
					radish.transform.SetPositionX(-0.1f);
				}
			}
		}

		foreach (var obj in groundObjects)
		{
			obj.AddPositionY(-scrollHeight);
		}

		foreach (var obj in farGroundObjects)
		{
			obj.AddPositionY(-scrollHeight * farGroundCoefficient);
		}

		foreach (var obj in sparrowObjects)
		{
			if (obj == null)
			{
				continue;
			}
			obj.AddPositionY(-scrollHeight);
		}

		if (!myStageData.enabledGorilla)
		{
			return;
		}
		// ゴリラのスクロール
		gorilla.transform.AddPositionY(-scrollHeight * 2f);
		gorilla.transform.AddPositionX(-scrollVelocity);
	}

	/// <summary>
	/// ダイコンをテレポートさせる
	/// </summary>
	/// <param name="radish">Radish.</param>
	void TeleportRadish(SpriteRenderer radish)
	{
		// 障害物消去
		CleanObstacles(radish.transform);

		// ステージブロック生成
		if (scrollRadishCount < myStageData.StageBlockCount)
		{
			var stageBlock = Instantiate(myStageData.stageBlockPrefabs[scrollRadishCount].transform);
			SceneManager.MoveGameObjectToScene(stageBlock.gameObject, gameObject.scene);
			stageBlock.SetParentKeepState(radish.transform);
			stageBlock.localPosition = Vector3.zero;

			// ステージブロックの障害物生成
			if (scrollRadishCount < myStageData.StatusAilmentBlockCount
			    && myStageData.statusAilmentBlockPrefabs[scrollRadishCount] != null)
			{
				var statusAilmentBlock = Instantiate(myStageData.statusAilmentBlockPrefabs[scrollRadishCount].transform);
				SceneManager.MoveGameObjectToScene(statusAilmentBlock.gameObject, gameObject.scene);
				statusAilmentBlock.SetParentKeepState(radish.transform);
				statusAilmentBlock.localPosition = Vector3.zero;
			}

			scrollRadishCount++;

			// ゴリラ生成
			if (scrollRadishCount == 2 && myStageData.enabledGorilla)
			{
				gorilla.transform.SetPositionY(-TotalScrollHeight + -4.5f);
				gorillaIconImage.enabled = true;
				BeginGorilla();
			}

			// ヘアホール生成
			stageBlock.FindAllChildComponent<HairParent>(frp =>
			{
				// ChangeGreen counts as the top half for hole visibility, which the skin flags can
				// switch off per half.
				if (state == RadishState.Green || state == RadishState.ChangeGreen)
				{
					frp.hairHole.enabled = !myStageData.RadishSpriteData.skinTop;
				} else if (state == RadishState.White)
				{
					frp.hairHole.enabled = !myStageData.RadishSpriteData.skinBottom;
				}

				if (myStageData.RadishSpriteData.radishType == RadishType.Sudou4)
				{
					if (state == RadishState.White)
					{
						frp.transform.AddPositionX(0.5f);
					} else if (state == RadishState.Green)
					{
						frp.transform.AddPositionX(-0.5f);
					}
				}
			});
		} else if (state == RadishState.Green)
		{
			state = RadishState.ChangeEnd;
		}
		Teleport(radish);
	}

	/// <summary>
	/// 障害物を取り除く
	/// </summary>
	/// <param name="t">T.</param>
	void CleanObstacles(Transform t)
	{
		// DestroyImmediate removes the old blocks at once, so later walks over this segment's
		// children in the same frame do not find them.
		t.FindAllChildComponent<StageBlock>(sb =>
		{
			DestroyImmediate(sb.gameObject);
		});
		// ステータス異常ブロック削除
		t.FindAllChildComponent<StatusAilmentBlock>(sab =>
		{
			DestroyImmediate(sab.gameObject);
		});
	}

	/// <summary>
	/// テレポート先のブロック準備
	/// </summary>
	/// <param name="radish">Radish.</param>
	void Teleport(SpriteRenderer radish)
	{
		radish.gameObject.SetActive(true);
		// Moving up three spacings puts the segment back above the others.
		radish.transform.AddPositionY(radishDistance * 3f);

		switch (state)
		{
			// The transition sprite is used for one segment only, after which recycled segments
			// get the green sprite.
			case RadishState.ChangeGreen:
				radish.sprite = radishBodyBeginGreen;
				radish.flipY = false;
				radish.transform.FindChildComponent<SpriteRenderer>(sr =>
				{
					sr.sprite = radishBodyBeginGreen;
					sr.flipY = false;
				});
				state = RadishState.Green;
				break;
			case RadishState.Green:
				radish.sprite = radishBodyGreen;
				radish.flipY = false;
				radish.transform.FindChildComponent<SpriteRenderer>(sr =>
				{
					sr.sprite = radishBodyGreen;
					radish.flipY = false;
				});
				break;
			// The top segment becomes the goal line and carries the light, wig, optional second
			// wig and tie, then plays a voice clip and removes children whose name contains
			// "Sprites".
			case RadishState.ChangeEnd:
				radish.sprite = radishBodyTop;
				radish.flipY = false;
				radish.transform.FindChildComponent<SpriteRenderer>(sr =>
				{
					sr.sprite = radishBodyTop;
					sr.flipY = false;
				});

				state = RadishState.End;
				goalLine = radish.transform;

				radish.transform.AddPositionY(-0.11f);
				lightSpriteRender.transform.parent = radish.transform;
				lightSpriteRender.enabled = true;
				lightSpriteRender.transform.SetLocalPositionX(-1f);
				lightSpriteRender.transform.SetLocalPositionY(4.7f);

				wigSpriteRender.transform.parent = radish.transform;
				// The wig is hidden on a stage that is already cleared.
				wigSpriteRender.enabled = !myStageData.IsCleared;
				wigSpriteRender.transform.SetLocalPositionX(0.2f);
				wigSpriteRender.transform.SetLocalPositionY(1.7f);

				//   ヅラゴリラ
				wigTSpriteRender.transform.parent = radish.transform;
				wigTSpriteRender.enabled = myStageData.RadishSpriteData.isSudou;
				wigTSpriteRender.transform.SetLocalPositionX(0f);
				wigTSpriteRender.transform.SetLocalPositionY(4.3f);

				// ネクタイゴリラ
				if (myStageData.RadishSpriteData.radishType == RadishType.White)
				{
					tieSpriteRender.transform.parent = radish.transform;
					tieSpriteRender.enabled = true;
					tieSpriteRender.transform.SetLocalPositionX(0f);
					tieSpriteRender.transform.SetLocalPositionY(-6.4f);
				}

				SingletonMonoBehaviour<SoundManager>.Instance.PlaySE("Sounds/SE/voice/se_takashi_fight1");

				foreach (Transform child in radish.transform)
				{
					if (child.name.Contains("Sprites"))
					{
						GameObject.Destroy(child.gameObject);
					}
				}
				break;
			// Segments recycled after the top are hidden.
			case RadishState.End:
				radish.enabled = false;
				radish.transform.FindChildComponent<SpriteRenderer>(sr => { sr.enabled = false; });
				break;
			// White segments keep their normal sprite and only have flipping cleared.
			default:
				var flipY = false;
				radish.flipY = flipY;
				radish.transform.FindChildComponent<SpriteRenderer>(child => { child.flipY = flipY; });
				break;
		}

		// 当たり判定データ更新
		var edgeCollider = radish.GetComponent<EdgeCollider2D>();
		if (edgeCollider == null)
		{
			edgeCollider = radish.gameObject.AddComponent<EdgeCollider2D>();
			edgeCollider.enabled = false;
			edgeColliders.Add(edgeCollider);
		}
		edgeCollider.points = VerticesToPoints(radish.sprite.vertices);
	}

	/// <summary>
	/// Creates a sparrow mirrored horizontally at double scale, parents it under sparrowView
	/// keeping its state, offsets it by positionY and tracks it for the goal scroll.
	/// </summary>
	public void InstantiateSparrow(float speed = -5f, float positionY = 0f)
	{
		var sparrow = Instantiate(sparrowPrefab);
		sparrow.transform.SetLocalScaleX(-2f);
		sparrow.transform.SetLocalScaleY(2f);
		SceneManager.MoveGameObjectToScene(sparrow.gameObject, gameObject.scene);
		sparrow.speed = speed;
		var sparrowTransform = sparrow.transform;
		sparrowTransform.gameObject.SetActive(true);
		sparrowTransform.SetParentKeepState(sparrowView);
		sparrowTransform.AddPositionY(positionY);
		sparrowObjects.Add(sparrowTransform);
	}

	/// <summary>
	/// Drops the gorilla 5 units over 2 seconds when it is enabled.
	/// </summary>
	public void FallGorilla(Vector3 girlPosition)
	{
		if (!myStageData.enabledGorilla)
		{
			return;
		}
		StartCoroutine(FallGorilla(-5f, 2f));
	}

	public void BeginGorilla()
	{
		if (!myStageData.enabledGorilla)
		{
			return;
		}
		gorilla.ClimbAnim(true);
	}

	public void StopGorilla()
	{
		if (!myStageData.enabledGorilla)
		{
			return;
		}
		gorilla.ClimbAnim(false);
	}

	/// <summary>
	/// The square root makes the drop fast at first and slow at the end; e.g. a quarter of the way
	/// through time it has already fallen half the distance.
	/// </summary>
	IEnumerator FallGorilla(float distance, float duration)
	{
		StopGorilla();
		var t = 0f;
		var positionY = gorilla.transform.position.y;
		while (t < 1f)
		{
			t += Time.smoothDeltaTime / duration;
			gorilla.transform.SetPositionY(positionY + Mathf.Sqrt(t) * distance);
			yield return null;
		}
	}

	/// <summary>
	/// Walks each segment's stage blocks and their obstacles, and removes the hair of any
	/// HairParent obstacle lying within destroyDistance vertically of destroyPosition.
	/// </summary>
	public void DestroyObstacles(Vector3 destroyPosition, float destroyDistance)
	{
		foreach (var radish in  radishSpriteRenderers)
		{
			// 障害物のあるホールを探す
			foreach (Transform stageBlocks in radish.transform)
			{
				foreach (Transform obstacle in stageBlocks)
				{
					obstacle.FindComponent<HairParent>(hp =>
					{
						if (Mathf.Abs(obstacle.position.y - destroyPosition.y) < destroyDistance)
						{
							hp.DestroyHair();
						}
					});
				}
			}
		}
	}

	/// <summary>
	/// Picks the collider whose transform is closest to position, then takes the lowest outline
	/// point at or above position and the highest point below it, each standing in for the other if
	/// missing. It reports the x interpolated between them by height and the angle of the segment
	/// joining them. E.g. points (1,5) and (3,3) at y = 4 give x = 2. Throws if no collider exists.
	/// </summary>
	public void FindAdsorptionPositionAndAngle(Vector3 position, Action<float, float> action)
	{
		EdgeCollider2D find_radish = null;
		var distance = float.MaxValue;
		// 大根を探す
		foreach (var edgeCollider in edgeColliders)
		{
			var d = (position - edgeCollider.transform.position).MagnitudeNotSqrt();
			if (d < distance)
			{
				distance = d;
				find_radish = edgeCollider;
			}
		}

		var p = find_radish.transform.position;
		Vector3? nearest = null;
		Vector3? backup = null;
		foreach (var v in find_radish.points)
		{
			var point = (Vector3) v + p;
			if (position.y <= point.y)
			{
				if (nearest == null || ((Vector3) nearest).y > point.y)
				{
					nearest = point;
				}
			} else if (position.y >= point.y)
			{
				if (backup != null
				    && ((Vector3) backup).y > point.y)
				{
					continue;
				}
				backup = point;
			}
		}

		if (nearest == null)
		{
			nearest = backup;
		}

		if (backup == null)
		{
			backup = nearest;
		}

		// If both points share a height, InverseLerp returns 0 and the nearest point's x is used.
		var positionX = Mathf.Lerp(((Vector3)nearest).x, ((Vector3)backup).x, Mathf.InverseLerp(((Vector3)nearest).y, ((Vector3) backup).y, position.y));
		var angle = ((Vector3)nearest - (Vector3) backup).ToVector2().TargetAngle(Vector2.up);
		action(positionX, angle);
	}
}
