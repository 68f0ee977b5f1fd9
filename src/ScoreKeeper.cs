/*
 * Tracks a stage's score, combo multiplier, failure count and grabbed holds, and turns them into a
 * clear rank. SetupHoldPoint gives each Hold-tagged object an ID, and ApplyHold records grabs by
 * that ID. ApplyScore and ApplyGoal add combo-weighted points. ScoreCalcurate sets clearRank from
 * the failure count and the number of distinct holds used.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScoreKeeper : MonoBehaviour {
	public bool goalCheck;
	public int attempt;			// 失敗回数
	public int holdCount;		// 使用ホールド数
	public int combi;			// コンボカウント	ホールド2連続successおよびcriticalごとにカウント
	public int score;			// スコアカウント
	public string clearRank;	// クリア時の評価
	public List<int> listUseHold;	// 使用ホールドポイントの管理
	//--------------------------------------------------------------
	protected void Start () {
		// The multiplier starts at 1 so the first scored action counts at face value. attempt and
		// holdCount are not reset here.
		combi = 1;
		score = 0;
	}
	//--------------------------------------------------------------
	public void SetupHoldPoint()
	{
		int cnt=0;
		// IDs start at 0 and follow the order FindGameObjectsWithTag returns. Calling this twice
		// adds a second HoldPoint to each object.
		GameObject[] holdPoints = GameObject.FindGameObjectsWithTag("Hold");
		foreach (GameObject obj in holdPoints) {
			HoldPoint ho = obj.AddComponent<HoldPoint>();
			ho.holdPointId = cnt;
			cnt++;
		}
	}
	//--------------------------------------------------------------
	public void ApplyGoal()
	{
		// The goal bonus is paid only once, e.g. 600 with combi 3, but the rank below is
		// recalculated on every call.
		if(!goalCheck) score += 200*combi;
		goalCheck = true;
		// Ranks are computed for every training level, but only for level 0 of the other three
		// stages.
		if( MasterController.instance.stageId == StageID.TrainingGym ) {
			ScoreCalcurate();
		}
		if( MasterController.instance.stageId == StageID.Watchman && MasterController.instance.stageLevel == 0 ) {
			ScoreCalcurate();
		}
		if( MasterController.instance.stageId == StageID.WoodSplitting && MasterController.instance.stageLevel == 0 ) {
			ScoreCalcurate();
		}
		if( MasterController.instance.stageId == StageID.Tower && MasterController.instance.stageLevel == 0 ) {
			ScoreCalcurate();
		}
	}
	//--------------------------------------------------------------
	public void ApplyScore( int addScore )
	{
		// Points are multiplied before the combo grows: starting from combi 1, two calls with 100
		// add 100 and then 200.
		score += addScore * combi;
		combi++;
	}
	//--------------------------------------------------------------
	public void ApplyHold( int holdPointID )		// ホールド取得時
	{
		// holdCount counts every grab, repeats included, while listUseHold keeps each ID only
		// once; the rank uses only the latter.
		holdCount++;
		if ( listUseHold.Contains( holdPointID ) == false ) {
			listUseHold.Add( holdPointID );
		}
	}
	//--------------------------------------------------------------
	public void ResetCombiCount()
	{
		combi = 1;
	}
	//--------------------------------------------------------------
	public void ScoreCalcurate()	// 最終スコア計算
	{
		// The most distinct holds still allowed for an S. Stages or levels not listed below keep
		// 0.
		int NorMax = 0;
		
		switch( MasterController.instance.stageId ) {
		case StageID.TrainingGym:
			if( MasterController.instance.stageLevel == 0 ) NorMax = 9;
			if( MasterController.instance.stageLevel == 1 ) NorMax = 12;
			if( MasterController.instance.stageLevel == 2 ) NorMax = 16;
			if( MasterController.instance.stageLevel == 3 ) NorMax = 16;
			if( MasterController.instance.stageLevel == 4 ) NorMax = 13;
			break;
		case StageID.Watchman:
			NorMax = 9;
			break;
		case StageID.WoodSplitting:
			NorMax = 29;
			break;

		case StageID.Tower:
			NorMax = 24;
			break;
		}
		// Score plays no part here. With 0 failures, distinct holds at or below NorMax give S
		// (training level 1: 12 holds gives S, 13 gives A). One failure gives B, and any other
		// count gives C.
		if( attempt == 0 ) {		// ミス回数無し
			print("一撃オンサイト");
			if( listUseHold.Count <= NorMax ) {
				print("評価　S");
				clearRank = "S";
			}
			else {
				print("評価　A");
				clearRank = "A";
			}
		}
		else if( attempt == 1 ) {
			print("評価　B");
			clearRank = "B";
		}
		else {
			print("評価　C");
			clearRank = "C";
		}
	}
	//--------------------------------------------------------------
}
