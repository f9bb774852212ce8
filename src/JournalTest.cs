/*
 * Shows four on-screen buttons in a column at one tenth of the screen width that open, close and
 * turn the pages of the referenced journal.
 */
using UnityEngine;

public class JournalTest : MonoBehaviour {

	public JournalPageManager aniRef;

	void OnGUI(){
		if(GUI.Button(new Rect(Screen.width/10,Screen.height/10,Screen.width/5,Screen.height/10),"JournalOpen")){
			aniRef.OpenJournal();
		}

		if(GUI.Button(new Rect(Screen.width/10,Screen.height*2/10,Screen.width/5,Screen.height/10),"JournalClose")){
			aniRef.CloseJournal();
		}

		if(GUI.Button(new Rect(Screen.width/10,Screen.height*3/10,Screen.width/5,Screen.height/10),"JournalPageRight")){
			aniRef.PageRight();
		}

		if(GUI.Button(new Rect(Screen.width/10,Screen.height*4/10,Screen.width/5,Screen.height/10),"JournalLeft")){
			aniRef.PageLeft();
		}

	}
}
