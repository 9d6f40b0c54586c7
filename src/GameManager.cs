/*
 * Drives one play of a stage in the Stage scene: title, climbing by taps, the goal, a fall or an
 * obstacle, the continue dialog, the results and the stage skip.
 */
using System;
using UnityEngine;

public class GameManager : SingletonMonoBehaviour<GameManager>
{
	public Saitou saitou;
	/// クリアリザルト
	public GameObject successResult;
	/// 失敗リザルト
	public GameObject failedResult;
	/// コンティニューでヒットした障害物を消す距離
	public float continueDestroyDistance = 3f;

	public GameState GameState { get; private set; }
	public StageData StageData { get; private set; }
	public float TimeRecord { get; private set; }
	public bool UpdateTimeRecord { get; private set; }

	bool usedContinue;

	void Awake()
	{
		CheckInstance();
	}

	void Start()
	{
		// Uses the stage cached by the stage select, or else the first stage not yet cleared or
		// skipped. It saves the stage back so the tag holds it either way.
		StageData = LocalCacheManager.Load(Const.SelectStageTag, GameDataManager.FirstViewStageData());
		LocalCacheManager.Save(Const.SelectStageTag, StageData);
		RadishManager.Instance.Initialize(StageData);
		RadishManager.Instance.LoadGorilla();
		AnalyticsManager.StageBegin(StageData);
		GameState = GameState.Title;
	}

	void Update()
	{
		switch (GameState)
		{
		case GameState.Title:
			if (Input.GetMouseButtonDown(0)) GameState = GameState.Main;
			break;
		case GameState.Main:
			TimeRecord += Time.deltaTime;
			if (Input.GetMouseButtonDown(0)) saitou.Climb();
			// The goal check comes first, so reaching the goal line wins over a fall in the same
			// frame.
			if (saitou.transform.position.y >= RadishManager.Instance.GoalLinePositionY)
			{
				GameState = GameState.GoalEnding;
				RadishManager.Instance.StopGorilla();
				saitou.Goal(OnGoal);
			}
			else if (saitou.SaitouState == SaitouState.Fall &&
				saitou.transform.position.y < Camera.main.transform.position.y - Camera.main.orthographicSize)
			{
				// The fall ends the game only once Saitou drops below the bottom edge of the view,
				// which is camera y minus orthographicSize (the half height). With camera y 10 and
				// size 5, that means below y 5.
				GameState = GameState.FailedEnding;
				RadishManager.Instance.StopGorilla();
				saitou.FallFailed();
				Failed(usedContinue ? StageEndState.FailedContinueFall : StageEndState.FailedFall);
			}
			break;
		case GameState.GoalEnding:
			RadishManager.Instance.ScrollGoal(Time.deltaTime);
			break;
		}
	}

	/// <summary>
	/// タイトルの演出が終わったらゲーム開始
	/// </summary>
	public void EndTitleAnimation()
	{
		if (GameState == GameState.Title) GameState = GameState.Main;
	}

	void OnGoal()
	{
		// Read before the state is set to Cleared below, because afterwards IsCleared would always
		// be true.
		var firstClear = !StageData.IsCleared;
		StageData.StageState = StageState.Cleared;
		var tag = Const.TimeRecordTag + StageData.Index;
		// A time is kept when none is saved for this stage or when it beats the saved one. With
		// 12.5 saved, a run of 10.2 saves 10.2, while a run of 13.0 keeps 12.5.
		UpdateTimeRecord = !DataManager.Exists(tag) || TimeRecord < DataManager.Load<float>(tag);
		if (UpdateTimeRecord) DataManager.Save(tag, TimeRecord);

		LocalCacheManager.Save(Const.StageClearIndexTag, StageData.Index);
		LocalCacheManager.Save(Const.StageEndIndexTag, StageData.Index);
		if (firstClear) LocalCacheManager.Save(Const.StageClearFirst, true);
		else LocalCacheManager.Save(Const.StageClearOverrideFlagTag, true);
		AnalyticsManager.StageEnd(StageData, StageEndState.Cleared);

		GameState = GameState.GoalResult;
		successResult.SetActive(true);
	}

	public bool IsContinuePossible()
	{
		return !usedContinue;
	}

	/// <summary>
	/// コンティニューするか聞く
	/// </summary>
	public void OpenContinue()
	{
		GameState = GameState.Continue;
		RadishManager.Instance.StopGorilla();
		DialogManager.Instance.ShowSelectDialog("コンティニュー", "続けますか？", result =>
		{
			if (result)
			{
				// usedContinue blocks a second continue through IsContinuePossible and makes later
				// failures report the continue variants of StageEndState.
				usedContinue = true;
				RadishManager.Instance.DestroyObstacles(saitou.transform.position, continueDestroyDistance);
				RadishManager.Instance.FallGorilla(saitou.transform.position);
				saitou.Continue();
			}
			else saitou.ObstacleDead();
		});
	}

	public void ChangeSceneMain()
	{
		GameState = GameState.Main;
	}

	public void SaitouDead()
	{
		GameState = GameState.FailedEnding;
		RadishManager.Instance.StopGorilla();
	}

	public void FailedObstacle(bool isGorilla)
	{
		// Picks one of four end states from two facts: whether a continue was already used, and
		// whether a gorilla or an obstacle ended the run.
		if (usedContinue) Failed(isGorilla ? StageEndState.FailedContinueGorilla : StageEndState.FailedContinueObstacle);
		else Failed(isGorilla ? StageEndState.FailedGorilla : StageEndState.FailedObstacle);
	}

	void Failed(StageEndState state)
	{
		AnalyticsManager.StageEnd(StageData, state);
		GameState = GameState.FailedResult;
		failedResult.SetActive(true);
		AdManager.Instance.showInterstitial();
	}

	/// <summary>
	/// ステージをスキップ済みにする
	/// </summary>
	public void StageSkip(Action<int> callback)
	{
		// The Skipped state is saved before the callback, so FirstViewStageData passes over this
		// stage from now on.
		StageData.StageState = StageState.Skipped;
		LocalCacheManager.Save(Const.StageSkipIndexTag, StageData.Index);
		LocalCacheManager.Save(Const.StageEndIndexTag, StageData.Index);
		AnalyticsManager.StageEnd(StageData, StageEndState.Skipped);
		callback(GameDataManager.TotalClearCount);
	}
}
