/*
 * Passes the collider of each trigger enter and exit to the same SetArmyTarget call on go.
 */
using UnityEngine;

public class TriggerSendMessage : MonoBehaviour {

	public GhostEmperorEternalArmy go;
	public string onEnterMessage;
	public string onExitMessage;

	void OnTriggerEnter( Collider col ) {
		go.SetArmyTarget( col );
	}

	void OnTriggerExit( Collider col ) {
		go.SetArmyTarget( col );
	}
}
