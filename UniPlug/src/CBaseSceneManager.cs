/*
 * Abstract MonoBehaviour base that initialises the shared CUniPlug instance, registers itself as
 * its scene manager, and switches between screen objects loaded from an asset bundle and cached by
 * name. A subclass must call one of the onAwake overloads first, because they create the cache
 * that GetScreen, DoPrevScreen and RemoveScreen read. NextScreen hides the current screen and
 * shows the requested one, remembering the old one so DoPrevScreen can return to it. UI material
 * textures are filled from bundles on awake and released on destroy, while Escape presses and
 * focus changes are passed on to the current screen and the shared memory.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UniPlug;


namespace UniPlug
{
	public abstract class CBaseSceneManager : MonoBehaviour {

		/// <summary>
		/// Maps screen names to cached screen instances; it is null before onAwake and again after
		/// OnDestroy.
		/// </summary>
		private Dictionary<string, CBaseScreen> m_dic;
		/// <summary>
		/// Prefixed straight onto the screen name with no separator to form the bundle path; while
		/// it is null, GetScreen loads nothing new.
		/// </summary>
		protected string m_screenPackageName = null;
		public string screenPackageName{ get{return m_screenPackageName;} }
		protected UniPlug.CBaseScreen m_prevScreen = null;
		protected UniPlug.CBaseScreen m_screen = null;
		public CBaseScreen screen{ get{return m_screen;} }
		protected CBaseSharedMemory m_sharedMemory = null;

		public Material[] m_materialUI;
		public Material[] m_materialUI2;

		/// <summary>
		/// Both overloads differ only in the CUniPlug.Init overload they call; LoadTexture must
		/// come after Init because it reads that instance's assetBundleManager.
		/// </summary>
		protected virtual void onAwake(string cryptionKey, string adxTrackingClientId, string adxAppleId){
			Resources.UnloadUnusedAssets();
			GC.Collect();
			CUniPlug.DebugLog("CSceneManagerBase::onAwake(string)");

			// UniPlugマネージャー初期化
			CUniPlug.Instance.Init(cryptionKey, adxTrackingClientId, adxAppleId);

			CUniPlug.Instance.sceneManager = this;

			m_dic = new Dictionary<string, CBaseScreen>();

			LoadTexture ();

			Screen.sleepTimeout = SleepTimeout.NeverSleep;
		}

		protected virtual void onAwake(string cryptionKey){
			Resources.UnloadUnusedAssets();
			GC.Collect();
			CUniPlug.DebugLog("CSceneManagerBase::onAwake(string)");

			// UniPlugマネージャー初期化
			CUniPlug.Instance.Init(cryptionKey);

			CUniPlug.Instance.sceneManager = this;

			m_dic = new Dictionary<string, CBaseScreen>();

			LoadTexture ();

			Screen.sleepTimeout = SleepTimeout.NeverSleep;
		}

		/// <summary>
		/// Destroy here receives each CBaseScreen component, whereas RemoveScreen destroys the
		/// whole GameObject; UnLoadTexture then also switches off the child camera by default.
		/// </summary>
		protected virtual void OnDestroy(){
			if(m_dic != null)
			{
				if(m_dic.Count > 0)
				{
					foreach( KeyValuePair<string, CBaseScreen> screen in m_dic)
					{
						Destroy(screen.Value);
					}
				}
				m_dic.Clear();
				m_dic = null;
			}
			UnLoadTexture ();

			Resources.UnloadUnusedAssets();
			GC.Collect();
		}
			
		/// <summary>
		/// Only materials that still lack a main texture are filled, so repeated calls load nothing
		/// twice; the two arrays use different key forms built from the material name.
		/// </summary>
		public void LoadTexture(){
			int i;
			for (i = 0; m_materialUI2!=null && i < m_materialUI2.Length; i++) { 
				if (m_materialUI2 [i] != null && m_materialUI2[i].mainTexture == null ) {
					m_materialUI2[i].SetTexture ("_MainTex", CUniPlug.Instance.assetBundleManager.LoadObject<Texture2D> ("UI:Atlas/" + m_materialUI2[i].name));
				}
			}
			for (i = 0; m_materialUI!=null && i < m_materialUI.Length; i++) { 
				if (m_materialUI [i] != null && m_materialUI[i].mainTexture == null ) { 
					m_materialUI[i].SetTexture ("_MainTex", CUniPlug.Instance.assetBundleManager.LoadObject<Texture2D> ("UIAtlas:" + m_materialUI[i].name));
				}
			}
		}

		/// <summary>
		/// Setting mainTexture back to null lets a later LoadTexture fill the material again.
		/// </summary>
		public void UnLoadTexture(bool isCamOff  = true){
			Camera cam = GetComponentInChildren<Camera> ();
			if (isCamOff && cam != null) {
				cam.gameObject.SetActive (false);
			}
			int i;
			for (i = 0; m_materialUI2!=null && i < m_materialUI2.Length; i++) { 
				if (m_materialUI2 [i] != null && m_materialUI2[i].mainTexture  != null ) {
					Resources.UnloadAsset (m_materialUI2[i].mainTexture);
					m_materialUI2[i].mainTexture = null;
				}
			}
			for (i = 0; m_materialUI!=null && i < m_materialUI.Length; i++) { 
				if (m_materialUI [i] != null && m_materialUI[i].mainTexture  != null ) { 
					Resources.UnloadAsset (m_materialUI[i].mainTexture );
					m_materialUI[i].mainTexture = null;
				}
			}
		}

		//指定したシーンを取得する シーンがない場合は作成する
		public virtual CBaseScreen GetScreen(string screenname){
			CBaseScreen screen = null;
			if( m_dic.TryGetValue(screenname,out screen) )
			{
				return screen;
			}
			// A new screen is parented under this manager at unit scale and the origin, kept
			// inactive until NextScreen shows it, then cached.
			if( m_screenPackageName != null ){
				GameObject obj = CUniPlug.Instance.assetBundleManager.Load(m_screenPackageName+screenname);
				CUniPlug.Assert(obj != null, "CBaseSceneManager::GetScreen("+screenname+") : obj is null");

				screen = obj.GetComponent<CBaseScreen>();
				CUniPlug.Assert(screen != null, "CBaseSceneManager::GetScreen("+screenname+") : screen is null");

				screen.transform.parent = this.transform;
				screen.transform.localScale = Vector3.one;
				screen.transform.localPosition = Vector3.zero;
				obj.SetActive(false);

				m_dic.Add(screenname, screen);
			}
			// A cache hit has already returned above, so only newly loaded screens reach Init.
			screen.Init(true);

			return screen;
		}

		//指定したシーンに移行する
		protected virtual bool NextScreen(string screenname){
			
			// If the name is the current screen's, the previous and current screens are the same
			// object, which is hidden and then shown again.
			m_prevScreen = m_screen;
			m_screen = GetScreen( screenname );
			if( m_prevScreen != null){
				m_prevScreen.gameObject.SetActive(false);
				m_prevScreen.OnHide( m_screen );
			}

			CUniPlug.Assert(m_screen != null, "CBaseSceneManager::DoNextScreen("+screenname+") : m_screen is null");

			m_screen.gameObject.SetActive(true);
			m_screen.OnShow();
			return true;
		}

		public bool DoNextScreen(string screenname){
			return NextScreen(screenname);
		}

		// Goes back to the screen shown before the current one.
		public bool DoPrevScreen(){
			// The key is found by value because only the object is remembered; after going back,
			// the former screen becomes previous, so repeated calls alternate between two screens.
			foreach( KeyValuePair<string, CBaseScreen> screen in m_dic)
			{
				if(m_prevScreen != null && screen.Value == m_prevScreen)
				{
					return NextScreen(screen.Key);
				}
			}
			return false;
		}

		public void RemoveScreen(string screenname){
			CBaseScreen screen = null;
			if( m_dic.TryGetValue(screenname,out screen) ){
				RemoveScreen(screen);
			}
		}
		public void RemoveScreen(CBaseScreen screen){
			// Clearing the current screen means the next NextScreen has nothing to hide.
			if (m_screen == screen) {
				m_screen = null;
				CUniPlug.DebugLog ("CBaseSceneManager::RemoveScreen(" + screen.name + ") : !! WARNNING !! this scene is current scene!");
			} else if (m_prevScreen == screen){
				m_prevScreen = null;
			}
			// The GameObject is destroyed here and its cache entry is dropped.
			string key = null;
			foreach (KeyValuePair<string, CBaseScreen> pair in m_dic) {
				if (pair.Value == screen) { key = pair.Key; break; }
			}
			if (key != null) { m_dic.Remove (key); }
			Destroy (screen.gameObject);
			screen = null;
		}

		protected virtual void onUpdate(){

			// On Android the back button is reported as KeyCode.Escape.
			if(Input.GetKeyUp(KeyCode.Escape)){
				onBackKeyReleased();
			}
		}
		protected virtual void onBackKeyReleased(){
			if (m_screen != null) {
				m_screen.OnBackKeyReleased ();
			}
		}

		protected virtual void onApplicationPause(bool bPaused){
		}

		protected virtual void onApplicationFocus(bool bFocused){

			// Shared memory is suspended when focus is lost and resumed when it returns.
			if( !bFocused ){
				if( m_sharedMemory != null ){ m_sharedMemory.Suspend(); }
			}else{
				if( bFocused && m_sharedMemory != null ){ m_sharedMemory.Resume(); }
			}
		}
	}
}
