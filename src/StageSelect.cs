using UnityEngine;

[System.Serializable]
public class StageSelect : MonoBehaviour {
	public int index;
	
	public virtual void OnGUI () {
		// AI mode, then stages 1 to 15; each saves the choice and loads the scene at build index "index".
		if (GUI.Button(new Rect(10, 10, 100, 30), "AI Mode")) {
			OnSelect(-1);
		}
		for (int i = 0; i < 15; i++) {
			if (GUI.Button(new Rect(10 + (i % 5) * 110, 50 + (i / 5) * 40, 100, 30), "Stage " + (i + 1))) {
				OnSelect(i);
			}
		}
	}
	
	void OnSelect (int nStage) {
		if( !DataModeler.IsSecureData() )
			DataModeler.InitalizeGameData();
		
		StageData[] pStageData = DataModeler.LoadStages();
		if (nStage < 0) {
			pStageData[0].mode = "0";
		}
		else {
			pStageData[0].mode = "1";
			pStageData[0].current = nStage.ToString();
		}
		DataModeler.SaveStages(pStageData);
		
		Application.LoadLevel(index);
	}
}
