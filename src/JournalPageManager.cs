/*
 * Manages an animated journal's page textures. It fills material slots on the static and turning
 * page meshes from jPages and plays open, close and page-turn animations. pMats holds the
 * materials of the left static mesh, jpSMR and the right static mesh in that order, so slots 0–3
 * depend on those meshes' material counts. pIndex tracks the current spread, and out-of-range
 * pages show jEnds.
 */
using UnityEngine;
using System.Collections.Generic;

public class JournalPageManager : MonoBehaviour {

	public Animation jRef;

	public Texture[] jPages;
	public Texture jEnds;

	public SkinnedMeshRenderer jpSMR;
	public MeshRenderer jLStatic;
	public MeshRenderer jRStatic;

	public SkinnedMeshRenderer jP1;
	public SkinnedMeshRenderer jP2;

	private bool setPagesBool = false;
	public bool journalOpened = false;

	public bool pageLeftWaiting = false;


	void Start () {
		foreach(Material m in jLStatic.materials){
			pMats.Add(m);
		}
		foreach(Material m in jpSMR.materials){
			pMats.Add(m);
		}
		foreach(Material m in jRStatic.materials){
			pMats.Add(m);
		}

		foreach(Material m in jP1.materials){
			movePageMats.Add(m);
		}

		foreach(Material m in jP2.materials){
			movePageMats.Add(m);
		}

		// Hides these objects until the journal is opened.
		foreach(GameObject g in pagesToDisable)
			g.active = false;
	}
	
	void Update () {
	}

	public List<Material> pMats = new List<Material>();
	public List<Material> movePageMats = new List<Material>();

	public int pIndex = 3;

	public GameObject[] pagesToDisable;

	public void OpenJournal(){
		if(!journalOpened){
			foreach(GameObject g in pagesToDisable)
				g.active = true;

			journalOpened = true;

			pMats[0].mainTexture = jEnds;
			pMats[1].mainTexture = jEnds;
			pMats[2].mainTexture = jEnds;
			pMats[3].mainTexture = jPages[0];

			jRef.Play ("JournalOpen");



			pIndex = 0;
		}
	}

	public void OpenJournal(int page){
		if(!journalOpened){
			foreach(GameObject g in pagesToDisable)
				g.active = true;

			// Page 1 or lower uses the plain opening at the first page.
			if(page<=1){
				OpenJournal();
				return;
			}

			page = Mathf.Min(page,jPages.Length);

			// Even pages round up to odd, so the spread starts on an odd page. Example: page 4
			// becomes 5, movePageMats show jEnds, jEnds, jEnds and jPages[0], pMats show
			// jPages[1..4], and pIndex ends at 4.
			if(page%2==0)
				page+=1;

			journalOpened = true;

			movePageMats[0].mainTexture = (page-8)>=0 ?	jPages[page-8] : jEnds;
			movePageMats[1].mainTexture = (page-7)>=0 ?	jPages[page-7] : jEnds;
			movePageMats[2].mainTexture = (page-6)>=0 ?	jPages[page-6] : jEnds;
			movePageMats[3].mainTexture = (page-5)>=0 ?	jPages[page-5] : jEnds;

			pMats[0].mainTexture = (page-4)>=0 ?	jPages[page-4] : jEnds;
			pMats[1].mainTexture = (page-3)>=0 ?	jPages[page-3] : jEnds;
			pMats[2].mainTexture = 					jPages[page-2];
			// After clamping to jPages.Length and rounding up, page-1 can equal jPages.Length, so
			// this slot falls back to jEnds.
			pMats[3].mainTexture = (page-1)<jPages.Length ? jPages[page-1] : jEnds;

			jRef.Play ("JournalOpen");
			pIndex = (page-1);
		}
	}

	public void PageRight(){
		// Turns requested while any animation is playing are ignored.
		if(!jRef.isPlaying){
			pIndex+=2;

			SetPages();

			jRef.Play ("JournalPageRight");
		}
	}

	public void PageLeft(){
		if(!jRef.isPlaying){

			// Textures are set before stepping back, unlike PageRight, which steps first.
			SetPages ();

			pIndex-=2;

			jRef.Play ("JournalPageLeft");
		}
	}

	public void CloseJournal(){
		if(journalOpened){
			journalOpened=false;
			jRef.Play ("JournalClose");
		}
	}

	void SetPages(){
		// Slots 0–3 show pages pIndex-3 through pIndex. Example: pIndex 2 gives jEnds, jPages[0],
		// jPages[1] and jPages[2].
		if(pIndex-3<0||pIndex-3>jPages.Length-1){
			pMats[0].mainTexture = jEnds;
		}else{
			pMats[0].mainTexture = jPages[pIndex-3];
		}

		if(pIndex-2<0||pIndex-2>jPages.Length-1){
			pMats[1].mainTexture = jEnds;
		}else{
			pMats[1].mainTexture = jPages[pIndex-2];
		}
		if(pIndex-1<0||pIndex-1>jPages.Length-1){
			pMats[2].mainTexture = jEnds;
		}else{
			pMats[2].mainTexture = jPages[pIndex-1];
		}
		if(pIndex<0||pIndex>jPages.Length-1){
			pMats[3].mainTexture = jEnds;
		}else{
			pMats[3].mainTexture = jPages[pIndex];
		}
	}

}
