/*
 * Per-frame main-menu upkeep that runs after every Update. Until exaCheckFlag is set it does
 * nothing. While API_Access.AccessSemaphore is false, it completes pending body-scene switches and
 * overlay-menu loads, recovers stamina over time, snaps three scrolling selectors to their centred
 * entry, throttles the guest reload button, and redraws the header numbers when MenuUINumUpdate
 * asks for it. The tutorial-end check at the bottom runs regardless of the semaphore. All of this
 * coordinates through fields that other parts of the partial class set, such as
 * bodySceneChangeFlag, asyncChangeTempSceneName, DeployMenuLoadFlag and the various animation
 * helper objects.
 */
using UnityEngine;
using System;
using System.Linq;

public partial class MainMenuScript : MonoBehaviour
{

	/// <summary>
	/// Unity calls LateUpdate once per frame after all Update calls. The sections run in a fixed
	/// order, and a finished overlay load returns early. That early return skips the stamina,
	/// selector and header sections and the tutorial check for that frame.
	/// </summary>
	void LateUpdate()
	{
		// This reset happens before any early return, so frameReading is false after every
		// LateUpdate, even while exaCheckFlag is off.
		frameReading = false;

		// Without exaCheckFlag nothing below runs, including the tutorial-end check.
		if (!exaCheckFlag) {
			return;
		}

		// ボディ切り替えアニメーション中はアンカーを追従させる
		if( !asyncChangeAnimationFinishChecker && activeBodySceneObject != null ) {
			// A false finish checker means a body slide-in is running. The anchor copies the x of
			// the helper object that the tween below moves from 1.5 to 0, so the new body slides
			// from an offset of 1.5 back into place.
			asyncChangeAnimationAnchor.relativeOffset = new Vector2( asyncChangeAnimationObject.transform.localPosition.x, 0f );
		}

		// Everything in this block pauses while AccessSemaphore is true, and resumes in the first
		// frame after it clears.
		if (! API_Access.AccessSemaphore) {

			if( bodySceneChangeFlag ) {

				// 時間差でアニメーション
				if( asyncChangeAnimationFinishChecker ) {

					// With allowSceneActivation false, Unity stops an async load at a progress of
					// 0.9 until activation is allowed. Allowing it here and clearing
					// bodyMenuAsyncLoadFlag lets the scene activate once, and it opens the isDone
					// branch below.
					if (bodyMenuAsyncOperation != null) {
						// 非同期シーン読み込みが完了した場合
						
						if( bodyMenuAsyncOperation.progress >= 0.9f && !bodyMenuAsyncOperation.allowSceneActivation && bodyMenuAsyncLoadFlag ) {
							// 101準拠が完了したら非同期読み込み本体を進行させる
							bodyMenuAsyncOperation.allowSceneActivation = true;
							bodyMenuAsyncLoadFlag = false;
						}
					}
					
					// There are two completion routes. With no operation, the body is taken from
					// the loadedBodyScene cache. With an operation, the work waits until the scene
					// is fully done and activation has been released above.
					if( bodyMenuAsyncOperation == null || ( bodyMenuAsyncOperation != null && bodyMenuAsyncOperation.isDone && !bodyMenuAsyncLoadFlag ) ) {
						
						// This becomes false when no previous body was active; the new body then
						// appears in place without sliding.
						bool retAnimChecker = true;
						
						if( bodyMenuAsyncOperation == null ) {

							// 以前のボディに対するアニメーション
							if( activeBodySceneObject != null ) {
								// The outgoing body is parked under bodySceneCacheObject instead
								// of being destroyed, so it can be reused later via
								// loadedBodyScene.
								activeBodySceneObject.transform.parent = bodySceneCacheObject.transform;
							}
							else {
								retAnimChecker = false;		// 旧ボディが登録されていないのでアニメーションを停止する
							}

							// On the cached route, asyncChangeTempSceneName must already be a key;
							// the dictionary indexer throws otherwise.
							GameObject loadedChildScene = loadedBodyScene[ asyncChangeTempSceneName ];
							
							loadedChildScene.transform.parent = generalofMenu.transform;
							
							// 切り替え値のセット
							activeBodySceneObject = loadedChildScene;
							
						} else {

							// The freshly loaded scene must contain an active object named exactly
							// like the scene. Otherwise Find returns null and the reparenting on
							// the next line throws.
							GameObject loadedBodyObject = GameObject.Find( asyncChangeTempSceneName );
							loadedBodyObject.transform.parent = generalofMenu.transform;
							
							// リストに登録
							loadedBodyScene.Add( asyncChangeTempSceneName, loadedBodyObject );
							
							// 以前のボディに対するアニメーション
							if( activeBodySceneObject != null ) {
								activeBodySceneObject.transform.parent = bodySceneCacheObject.transform;
							}
							else {
								retAnimChecker = false;		// 旧ボディが登録されていないのでアニメーションを停止する
							}

							// 切り替え値のセット
							activeBodySceneObject = loadedBodyObject;

							// イベントレシーバーの取得
							BodyMenuBase bodyBase;
							// Initialize runs only for a newly loaded body. On the cached route,
							// asyncChangeEventReceiver keeps whatever value it already held.
							bodyBase = activeBodySceneObject.GetComponent<BodyMenuBase>();
							asyncChangeEventReceiver = bodyBase.Initialize();
						}

						closeWebView();
						
						// Clearing the operation and bodySceneChangeFlag ends the switch, so this
						// completion branch does not run again next frame.
						bodyMenuAsyncOperation = null;
						
						bodySceneChangeFlag = false;
						
						
						// 魔晶への付与画面を開いていた場合で移動した時に閉じる
						TapDetailObject.SetActive( false );
						
						
						
						// 戻るスタックの操作
						if( asyncChangeEventResetReturn ) {
							// Clear runs before Push, so when both flags are set the return stack
							// ends up holding only the new body's entry.
							backStateManager.Clear();
						}
						if( asyncChangeEventPushReturn ) {
							// The entry records the scene name, receiver, method and argument, so
							// returning can replay the same message.
							backStateManager.Push( new ReturnData( asyncChangeTempSceneName, asyncChangeEventReceiver, asyncChangeEventMethod, asyncChangeEventArgument ) );
						}
						
						// 新しいボディに対するメッセージ送信
						if( asyncChangeEventReceiver != null && ! string.IsNullOrEmpty( asyncChangeEventMethod ) ) {
							// DontRequireReceiver keeps a missing method on the receiver from
							// raising an error.
							asyncChangeEventReceiver.SendMessage( asyncChangeEventMethod, asyncChangeEventArgument, SendMessageOptions.DontRequireReceiver );
						}
						
						
						// ボディのUI画面をアニメーション開始
						asyncChangeAnimationFinishChecker = false;
						
						// アニメーションできる時のみ
						if( retAnimChecker ) {
							
							// The helper starts at x = 1.5 and tweens to 0 over
							// BodyMenuTransAnimDuration with EaseOut. When it finishes,
							// finishBodyInAnimation is sent to mainMenuScriptObject.
							try {
								asyncChangeAnimationAnchor = activeBodySceneObject.transform.GetComponentInChildren<UIAnchor>();
								asyncChangeAnimationAnchor.relativeOffset = new Vector2( 1.5f, 0f );
								
								asyncChangeAnimationObject = new GameObject( "anim_object" );
								asyncChangeAnimationObject.transform.localPosition = new Vector3( 1.5f, 0f, 0f );
								asyncChangeAnimationObject.transform.localScale = Vector3.one;		// 作ったオブジェクトのスケールを直す
								
								var retTween = TweenPosition.Begin( asyncChangeAnimationObject, BodyMenuTransAnimDuration, new Vector3( 0f, 0f, 0f ) );
								retTween.method = UITweener.Method.EaseOut;
								retTween.eventReceiver = mainMenuScriptObject;
								retTween.callWhenFinished = "finishBodyInAnimation";
							}
							catch( Exception e ) {
								
								// 完了させる
								asyncChangeAnimationFinishChecker = true;
								
								// On any exception, for example when the body has no UIAnchor
								// child, the slide is marked finished, the helper is destroyed and
								// the error is logged. finishBodyInAnimation is not sent on this
								// path.
								if( asyncChangeAnimationObject != null ) {
									GameObject.Destroy( asyncChangeAnimationObject );
									asyncChangeAnimationObject = null;
								}
								
								Utility.Log( e );
							}
							
						}
						else {
							
							// 完了させる
							asyncChangeAnimationFinishChecker = true;
							
							// Without a previous body, the anchor offset goes straight to 0, any
							// leftover helper is removed, and finishBodyInAnimation is sent at
							// once to this GameObject instead of after a tween.
							asyncChangeAnimationAnchor = activeBodySceneObject.transform.GetComponentInChildren<UIAnchor>();
							asyncChangeAnimationAnchor.relativeOffset = new Vector2( 0f, 0f );

							if( asyncChangeAnimationObject != null ) {
								GameObject.Destroy( asyncChangeAnimationObject );
								asyncChangeAnimationObject = null;
							}
							
							SendMessage( "finishBodyInAnimation" );
						}
						
						
						

						// フェスタチェックを入れる
						if( festaStartChecker ) {
							// フェスタ開始エラー通信
							gotoFestaError();
						}
						else if( festaEndChecker ) {
							// フェスタ終了エラー通信
							gotoFestaEndError();
						}
						
					}
				}
			}

			// メニュー上乗せシーンの非同期ロード
			if( DeployMenuLoadFlag && Fade.fadeObject.isEndFadeOut ) {
				// The overlay load begins only after the fade-out has ended. Clearing the flag
				// first makes it start once, and activation is held back until the gate below.
				DeployMenuLoadFlag = false;

				Utility.Log ("メニュー上乗せシーン読み込み開始:" + asyncDeployMenuTempSceneName);
				onMenuDeployAsyncOperation = Application.LoadLevelAdditiveAsync ( asyncDeployMenuTempSceneName );
				onMenuDeployAsyncOperation.allowSceneActivation = false;
			}
			
			if( onMenuDeployAsyncOperation != null ) {
				// As with body scenes, activation is released once loading reaches 0.9. There is
				// no extra flag here, so this happens in the first frame that progress qualifies.
				if( onMenuDeployAsyncOperation.progress >= 0.9f && !onMenuDeployAsyncOperation.allowSceneActivation ) {
					onMenuDeployAsyncOperation.allowSceneActivation = true;
				}
				
				if( onMenuDeployAsyncOperation.isDone) {
					
					// Existing overlay objects are cleared before the new root, found by the scene
					// name, is parented under onMenuDeployManager.
					DeployMenuScript.DeployMenuScriptObject.clearAllDeployMenuObjectNoFade();
					
					GameObject loadSceneObject = GameObject.Find( asyncDeployMenuTempSceneName );
					loadSceneObject.transform.parent = onMenuDeployManager.transform;

					closeAllWindow();
					setAllMenuActive( false );
					
					onMenuDeployAsyncOperation = null;
					
					Fade.fadeObject.StartFadeIn();
					// Returning here skips the rest of this frame, including the header refresh
					// and tutorial check, while the fade-in starts.
					return;
				}
			}
			
			
			// スタミナの回復を毎フレーム処理
			if( MenuCommon.UserCore.Stamina < MenuCommon.UserCore.StaminaMax ) {

				// スタミナ回復のタイムラグがnullのときは現在時刻でスナップショットとる
				if( !MenuCommon.UserCore.StaminaUseTime.HasValue ) {
					// A null timestamp means no recovery was in progress, so counting starts from
					// this frame.
					MenuCommon.UserCore.StaminaUseTime = DateTime.Now;
				}
				
				TimeSpan timeSpan = DateTime.Now - ( MenuCommon.UserCore.StaminaUseTime.Value );
				
				// StaminaInterval is in seconds. For example, with an interval of 300 and 700 s
				// elapsed, the cast truncates 2.33 to 2 recovered points.
				int recoveryCount = (int) ( timeSpan.TotalSeconds / MenuCommon.UserCore.StaminaInterval );

				if( recoveryCount > 0 ) {
	
					MenuUINumUpdate = true;

					// Continuing the example, stamina rises by 2. If that reaches the maximum, the
					// value is clamped and the timestamp cleared so recovery stops.
					MenuCommon.UserCore.Stamina += recoveryCount;
					if( MenuCommon.UserCore.Stamina >= MenuCommon.UserCore.StaminaMax ) {
						MenuCommon.UserCore.Stamina = MenuCommon.UserCore.StaminaMax;
						MenuCommon.UserCore.StaminaUseTime = null;
					}
					else {
						// 経過時間の消費
						TimeSpan consumedTime = new TimeSpan( 0, 0, MenuCommon.UserCore.StaminaInterval * recoveryCount );
						// Advancing the timestamp by only 2 × 300 = 600 s keeps the leftover 100
						// s, so partial progress toward the next point is not lost.
						MenuCommon.UserCore.StaminaUseTime = MenuCommon.UserCore.StaminaUseTime + consumedTime;
						
					}
				}

				// 時間表示
				if( MenuCommon.UserCore.StaminaUseTime != null ) {
					
					// The StaminaNext option shows minutes and seconds until the next point.
					// Otherwise it shows hours and minutes until full. For example, at 7 of 10
					// with a 300 s interval, the finish time is the timestamp plus 900 s.
					if( MenuCommon.Option.StaminaNext ) {
						// 次のスタミナまで
						DateTime nextStaminaTime = (DateTime) MenuCommon.UserCore.StaminaUseTime + new TimeSpan( 0, 0, MenuCommon.UserCore.StaminaInterval );
						
						TimeSpan nextTime = nextStaminaTime - DateTime.Now;
						
						menuHeaderObject.transform.Find( "Stamina/TextFont_Time" ).GetComponent<UILabel>().text = string.Format( "{0:D2} : {1:D2}", nextTime.Minutes, nextTime.Seconds );
						
					}
					else {
						// 最大値のスタミナまで
						int useStamina = MenuCommon.UserCore.StaminaMax - MenuCommon.UserCore.Stamina;
						DateTime finishTime = (DateTime) MenuCommon.UserCore.StaminaUseTime + new TimeSpan( 0, 0, MenuCommon.UserCore.StaminaInterval * useStamina );
						
						TimeSpan restTime = finishTime - DateTime.Now;
						
						menuHeaderObject.transform.Find( "Stamina/TextFont_Time" ).GetComponent<UILabel>().text = string.Format( "{0:D2} : {1:D2}", restTime.Hours, restTime.Minutes );
					}
					
				}
			}
			
			// ソート/フィルター
			if( weaponFilterObject.activeSelf ) {
				if( filterSortAnimationObject != null ) {
					// アニメーション
					GameObject draggablePanelObj = FilterSortWeaponCategoryDaisyChain.DraggablePanelObject;
					
					UIPanel draggablePanel = draggablePanelObj.GetComponent<UIPanel>();

					Vector3	initialTransform = draggablePanelObj.transform.localPosition;
					Vector4 initialClip = draggablePanel.clipRange;
					
					// 本当はtransform.localPositionに代入して実行したいが、
					// tweenEndが呼ばれないので、動いているものだけ直接操作する
					draggablePanelObj.transform.localPosition = new Vector3( - filterSortAnimationObject.transform.localPosition.x, initialTransform.y, initialTransform.z );
					// The panel position is set to the negative of the helper x and the clip
					// centre to the helper x. This keeps the visible window fixed while the
					// content shifts.
					draggablePanel.clipRange = new Vector4( filterSortAnimationObject.transform.localPosition.x, initialClip.y, initialClip.z, initialClip.w );
					
				} else {
				
				
				
					GameObject draggablePanelObj = FilterSortWeaponCategoryDaisyChain.DraggablePanelObject;
					
					UIPanel draggablePanel = draggablePanelObj.GetComponent<UIPanel>();
					UIDraggablePanel draggable = draggablePanelObj.GetComponent<UIDraggablePanel>();
					
					
					// While the panel is held, no check is pending. The frame it goes from pressed
					// to released arms a check, and filterSortWeaponPressed remembers this frame's
					// state for that edge test.
					if( draggable.Pressed ) {
						filterSortWeaponCheck = false;
					}
					else if( filterSortWeaponPressed && !draggable.Pressed ) {
						filterSortWeaponCheck = true;
					}
					filterSortWeaponPressed = draggable.Pressed;
					
					if( filterSortWeaponCheck ) {
						
						// The snap waits until the momentum magnitude drops below 0.001, meaning
						// the drag has practically stopped.
						if( draggable.currentMomentum.magnitude < 0.001f ) {
							
							if( filterSortAnimationObject == null ) {
								
								// 真ん中にいるのを探す
								GameObject nearCenterCategory = FilterSortWeaponCategoryDaisyChain.findNearCenterCategory();

								// The centred category is saved into the sort settings slot for
								// the current catalog category, and persisted immediately.
								MenuCommon.Sort.FilterSortSetting [(int)Menu_ItemListScript.CatalogCategory].weapon = nearCenterCategory.GetComponent<FilterSortWeaponCategoryDaisyChain>().WeaponCategory;
								MenuCommon.SaveSort();
								
								Vector4 initialClip = draggablePanel.clipRange;
								
								filterSortAnimationObject = new GameObject( "filter_anim_object" );
								filterSortAnimationObject.transform.localPosition = new Vector3( initialClip.x, 0f, 0f );
								filterSortAnimationObject.transform.localScale = Vector3.one;		// 作ったオブジェクトのスケールを直す
								
								// A 0.1 s tween moves the helper from the current clip x to the
								// category's x. When it finishes, finishFilterSortCategoryAnim is
								// called on this GameObject.
								var retTween = TweenPosition.Begin( filterSortAnimationObject, 0.1f, new Vector3( nearCenterCategory.transform.localPosition.x, 0f, 0f ) );
								retTween.eventReceiver = this.gameObject;
								retTween.callWhenFinished = "finishFilterSortCategoryAnim";

								FilterSortAnimatonMagnitude = nearCenterCategory.transform.localPosition.x;
								
								// 慣性を消す
								draggable.currentMomentum = Vector3.zero;
								
							}
							
							// Clearing the check makes each release produce at most one snap.
							filterSortWeaponCheck = false;
						}
						
					}
				}
				
			
				FilterSortWeaponCategoryDaisyChain.chainUpdate();

				GameObject newWeaponCenterObject = FilterSortWeaponCategoryDaisyChain.findNearCenterCategory();
				// The sound plays only when the centred entry changes between frames, not on the
				// first frame after WeaponCenterObject was null.
				if( WeaponCenterObject != null && WeaponCenterObject != newWeaponCenterObject ) {
					SoundDrv.PlaySe( "se1038" );
				}
				WeaponCenterObject = newWeaponCenterObject;
			}
			
			// This job-skill selector uses the same snap logic as the weapon selector, with its
			// own flags and helper object. It stores JobSkillId in the jobskill setting and
			// finishes through finishFilterSortCategoryAnim_JobSkill.
			if( jobSkillFilterObject.activeSelf ) {
				if( filterSortAnimationObject_JobSkill != null ) {
					// アニメーション
					GameObject draggablePanelObj = JobSkillFilterDaisyChain.DraggablePanelObject;
					
					UIPanel draggablePanel = draggablePanelObj.GetComponent<UIPanel>();
					
					Vector3	initialTransform = draggablePanelObj.transform.localPosition;
					Vector4 initialClip = draggablePanel.clipRange;
					
					// 本当はtransform.localPositionに代入して実行したいが、
					// tweenEndが呼ばれないので、動いているものだけ直接操作する
					draggablePanelObj.transform.localPosition = new Vector3( - filterSortAnimationObject_JobSkill.transform.localPosition.x, initialTransform.y, initialTransform.z );
					draggablePanel.clipRange = new Vector4( filterSortAnimationObject_JobSkill.transform.localPosition.x, initialClip.y, initialClip.z, initialClip.w );
					
				} else {
				
				
				
					GameObject draggablePanelObj = JobSkillFilterDaisyChain.DraggablePanelObject;
					
					UIPanel draggablePanel = draggablePanelObj.GetComponent<UIPanel>();
					UIDraggablePanel draggable = draggablePanelObj.GetComponent<UIDraggablePanel>();
					
					
					if( draggable.Pressed ) {
						filterSortJobSkillCheck = false;
					}
					else if( filterSortJobSkillPressed && !draggable.Pressed ) {
						filterSortJobSkillCheck = true;
					}
					filterSortJobSkillPressed = draggable.Pressed;
					
					if( filterSortJobSkillCheck ) {
						
						if( draggable.currentMomentum.magnitude < 0.001f ) {
							
							if( filterSortAnimationObject_JobSkill == null ) {
								
								// 真ん中にいるのを探す
								GameObject nearCenterCategory = JobSkillFilterDaisyChain.findNearCenterCategory();
								
								MenuCommon.Sort.FilterSortSetting [(int)Menu_ItemListScript.CatalogCategory].jobskill = nearCenterCategory.GetComponent<JobSkillFilterDaisyChain>().JobSkillId;
								MenuCommon.SaveSort();
								
								Vector4 initialClip = draggablePanel.clipRange;
								
								filterSortAnimationObject_JobSkill = new GameObject( "filter_anim_object" );
								filterSortAnimationObject_JobSkill.transform.localPosition = new Vector3( initialClip.x, 0f, 0f );
								filterSortAnimationObject_JobSkill.transform.localScale = Vector3.one;		// 作ったオブジェクトのスケールを直す
								
								var retTween = TweenPosition.Begin( filterSortAnimationObject_JobSkill, 0.1f, new Vector3( nearCenterCategory.transform.localPosition.x, 0f, 0f ) );
								retTween.eventReceiver = this.gameObject;
								retTween.callWhenFinished = "finishFilterSortCategoryAnim_JobSkill";

								FilterSortAnimatonMagnitude_JobSkill = nearCenterCategory.transform.localPosition.x;
								
								// 慣性を消す
								draggable.currentMomentum = Vector3.zero;
								
							}
							
							filterSortJobSkillCheck = false;
						}
						
					}
				}
				
				
				JobSkillFilterDaisyChain.chainUpdate();

				GameObject newSkillCenterObject = JobSkillFilterDaisyChain.findNearCenterCategory();
				if( JobSkillCenterObject != null && JobSkillCenterObject != newSkillCenterObject ) {
					SoundDrv.PlaySe( "se1038" );
				}
				JobSkillCenterObject = newSkillCenterObject;
			}
			
			// 魔晶石の付与ウインドウ
			if( mysticDetailWindow.activeSelf ) {
				
				MysticDetail detail = mysticDetailWindow.GetComponent<MysticDetail>();
				MysticDetail_ElementAttach elementAttach = detail.Detail_ElementAttach.GetComponent<MysticDetail_ElementAttach>();
				
				if( elementAttach.ChainEnable ) {
					
					if( mysticElementAnimationObject != null ) {
						// アニメーション
						GameObject draggablePanelObj = AddElementDaisyChain.DraggablePanelObject;
						
						UIPanel draggablePanel = draggablePanelObj.GetComponent<UIPanel>();
						
						Vector3	initialTransform = draggablePanelObj.transform.localPosition;
						Vector4 initialClip = draggablePanel.clipRange;
						
						// 本当はtransform.localPositionに代入して実行したいが、
						// tweenEndが呼ばれないので、動いているものだけ直接操作する
						draggablePanelObj.transform.localPosition = new Vector3( - mysticElementAnimationObject.transform.localPosition.x, initialTransform.y, initialTransform.z );
						draggablePanel.clipRange = new Vector4( mysticElementAnimationObject.transform.localPosition.x, initialClip.y, initialClip.z, initialClip.w );
						
					} else {
						
						GameObject draggablePanelObj = AddElementDaisyChain.DraggablePanelObject;
						
						UIPanel draggablePanel = draggablePanelObj.GetComponent<UIPanel>();
						UIDraggablePanel draggable = draggablePanelObj.GetComponent<UIDraggablePanel>();
						
						
						if( draggable.Pressed ) {
							mysticElementCheck = false;
						}
						else if( mysticElementPressed && !draggable.Pressed ) {
							mysticElementCheck = true;
						}
						mysticElementPressed = draggable.Pressed;
						
						if( mysticElementCheck ) {
							
							if( draggable.currentMomentum.magnitude < 0.001f ) {
								
								if( mysticElementAnimationObject == null ) {
									
									// 真ん中にいるのを探す
									GameObject nearCenterCategory = AddElementDaisyChain.findNearCenterCategory();
									
									// The chosen element goes to Menu_Mystic.MysticOption instead
									// of the sort settings, and nothing is saved here.
									Menu_Mystic.MysticOption = nearCenterCategory.GetComponent<AddElementDaisyChain>().ElementType;
									
									Vector4 initialClip = draggablePanel.clipRange;
									
									mysticElementAnimationObject = new GameObject( "filter_anim_object" );
									mysticElementAnimationObject.transform.localPosition = new Vector3( initialClip.x, 0f, 0f );
									mysticElementAnimationObject.transform.localScale = Vector3.one;		// 作ったオブジェクトのスケールを直す
									
									var retTween = TweenPosition.Begin( mysticElementAnimationObject, 0.1f, new Vector3( nearCenterCategory.transform.localPosition.x, 0f, 0f ) );
									retTween.eventReceiver = this.gameObject;
									retTween.callWhenFinished = "finishMysticElementAnim";

									MysticElementAnimatonMagnitude = nearCenterCategory.transform.localPosition.x;
									
									// 慣性を消す
									draggable.currentMomentum = Vector3.zero;
									
								}
								
								mysticElementCheck = false;
							}
							
						}
					}
					
				
					AddElementDaisyChain.chainUpdate();
					
					GameObject newElementCenterObject = AddElementDaisyChain.findNearCenterCategory();
					if( ElementCenterObject != null && ElementCenterObject != newElementCenterObject ) {
						SoundDrv.PlaySe( "se1038" );
					}
					ElementCenterObject = newElementCenterObject;

					// クリックで選択するための処理
					// 属性の表示処理より先に処理する
					// この画面を開いている間は、毎フレームこの処理が行われる
					elementAttach.setFocusText();

					var childNum = detail.ElementParent.childCount;
					// Every child of ElementParent is recoloured each frame: the centred entry
					// white and all others gray.
					for( int i = 0; i < childNum; ++i ) {
						var parentChild = detail.ElementParent.GetChild( i );

						// 選択された項目の背景を白くする
						if( ElementCenterObject == parentChild.gameObject ) {
							parentChild.GetComponent< UISprite >().color = Color.white;
						} else {
							parentChild.GetComponent< UISprite >().color = Color.gray;
						}
					}
					
				}
			}


			// ゲストログイン確認ボタンのボタン連打防止機能
			if( guestReloadButtonObject.activeSelf) {
				// The counter runs down while the button is shown. A value of N keeps the button
				// disabled for N frames; after that, the counter is clamped back to 0 each frame
				// and the button stays enabled.
				guestReloadCount--;
				if( guestReloadCount < 0 ) {
					guestReloadCount = 0;
					guestReloadButtonObject.GetComponent<ItemTemplateEnabledManager>().setEnabled( true );
					guestReloadButtonObject.GetComponent<BoxCollider>().enabled = true;
				}
				else {
					guestReloadButtonObject.GetComponent<ItemTemplateEnabledManager>().setEnabled( false );
					guestReloadButtonObject.GetComponent<BoxCollider>().enabled = false;
				}
				
			}
			
			
			// A header redraw is requested by stamina recovery above and by other code. The flag
			// is cleared at the end, so each request redraws once.
			if( MenuUINumUpdate ) {
				// 数値の反映
				menuHeaderObject.transform.Find( "Gem" ).GetComponent<UILabel>().text = MenuCommon.UserPoint.Gem.ToString();
				menuHeaderObject.transform.Find( "FriendPoint" ).GetComponent<UILabel>().text = MenuCommon.UserPoint.FriendPoint.ToString();
				menuHeaderObject.transform.Find( "Gil" ).GetComponent<UILabel>().text = MenuCommon.UserPoint.Gil.ToString();
				
				// The six element labels Element1_Num to Element6_Num show Element[0] to
				// Element[5].
				for( int i=0; i < 6; ++i ) {
					menuHeaderObject.transform.Find( "Element" + (i+1) + "_Num" ).GetComponent<UILabel>().text = MenuCommon.UserPoint.Element[ i ].ToString();
				}

				menuHeaderObject.transform.Find( "EXP/TextFont_RankNum" ).GetComponent<UILabel>().text = MenuCommon.UserCore.Rank.ToString();
				// ランクの表示やり直し
				int needExp = MenuCommon.NeedRankExp( MenuCommon.UserCore.Rank );
				// For example, if NeedRankExp returns 200 and RestRankExp returns 50, the label
				// reads "150 / 200" and the gauge fills to 0.75.
				int restExp = needExp - MenuCommon.RestRankExp();

				menuHeaderObject.transform.Find( "ExpNum" ).GetComponent<UILabel>().text = restExp + " / " + needExp;
				
				// 零除算対策
				if( needExp == 0 ) {
					menuHeaderObject.transform.Find( "EXP/Menu_Gauge" ).GetComponent< SimpleGauge >().setGauge( 0, 0, 0 );
				}
				else {
					menuHeaderObject.transform.Find( "EXP/Menu_Gauge" ).GetComponent< SimpleGauge >().setGauge( ((float) restExp / (float) needExp ), 0, 0 );
				}
				
				
				
				if( MenuCommon.UserCore.Stamina > MenuCommon.UserCore.StaminaMax ) {
					// Stamina above the maximum is wrapped in an NGUI colour tag, so it is shown
					// in green.
					menuHeaderObject.transform.Find( "Stamina_Num" ).GetComponent<UILabel>().text = "[00FF00]" + MenuCommon.UserCore.Stamina + "[-] / " + MenuCommon.UserCore.StaminaMax;
				}
				else {
					menuHeaderObject.transform.Find( "Stamina_Num" ).GetComponent<UILabel>().text = MenuCommon.UserCore.Stamina + " / " + MenuCommon.UserCore.StaminaMax;
				}
				
				// Same zero guard as the rank gauge; otherwise the fill is stamina divided by max,
				// for example 7 of 10 gives 0.7.
				if( MenuCommon.UserCore.StaminaMax == 0 ) {
					menuHeaderObject.transform.Find( "Stamina/Menu_Gauge" ).GetComponent< SimpleGauge >().setGauge( 0, 0, 0 );
				}
				else {
					menuHeaderObject.transform.Find( "Stamina/Menu_Gauge" ).GetComponent< SimpleGauge >().setGauge( ((float) MenuCommon.UserCore.Stamina / (float) MenuCommon.UserCore.StaminaMax ), 0, 0 );
				}
				
				if( MenuCommon.UserCore.Stamina >= MenuCommon.UserCore.StaminaMax ) {
					// The timer section above only runs below the maximum, so the full case resets
					// the label here.
					menuHeaderObject.transform.Find( "Stamina/TextFont_Time" ).GetComponent<UILabel>().text = "00 : 00";
				}
				
				// ユーザー名の代入
				userNameObject.GetComponent<UILabel>().text = MenuCommon.UserCore.UserName;

				// ユーザーのタイトルの代入
				if( MasterData.PlayerTitle.ContainsKey( MenuCommon.UserCore.NowTitle ) ) {
					userTitle.text = string.Format( "【{0}】", MasterData.PlayerTitle[ MenuCommon.UserCore.NowTitle ].Name );
					// The name is shifted right by the title label's rendered width,
					// relativeSize.x times localScale.x, so it starts where the title ends.
					userNameObject.transform.localPosition =
						new Vector3( userTitle.transform.localPosition.x + userTitle.relativeSize.x * userTitle.transform.localScale.x
					                            , userNameObject.transform.localPosition.y
					                            , userNameObject.transform.localPosition.z );
				}
				else {
					userTitle.text = string.Empty;
					userNameObject.transform.localPosition = UserNameBasePosition;
				}
				
				
				// 魔晶石100%の割合を表示する
				updateMogNutNum( MenuCommon.UserPoint.MogNut );
				
				// アイテムまたは武器合成画面だったら、現在有している値を表示する
				switch( Menu_ItemListScript.CatalogCategory ) {
				case MenuCommon.ItemCatalogCategory.SelectPartyCharacter:
				case MenuCommon.ItemCatalogCategory.CharacterList:
				case MenuCommon.ItemCatalogCategory.FusionCharacter:
				case MenuCommon.ItemCatalogCategory.ExFusionCharacter:
				case MenuCommon.ItemCatalogCategory.OverFusionCharacter:
				case MenuCommon.ItemCatalogCategory.SkillFusionPremium:
				case MenuCommon.ItemCatalogCategory.LevelUpMaterial_fusion:
				case MenuCommon.ItemCatalogCategory.SkillFusionMaterial:
				case MenuCommon.ItemCatalogCategory.OverFusionMaterial:
				case MenuCommon.ItemCatalogCategory.PremiumSkillFusionCharacter:
				case MenuCommon.ItemCatalogCategory.PlusUpFusionCharacter:
				case MenuCommon.ItemCatalogCategory.PlusUpFusionMaterial:
				case MenuCommon.ItemCatalogCategory.SelectLeader:
				case MenuCommon.ItemCatalogCategory.SelectPartySupport:
				case MenuCommon.ItemCatalogCategory.PlusUpOverLimitCharacter:
					
					updateDispNum( MenuCommon.UserUnit.PossData.Count, MenuCommon.UserUnit.InventoryNum + MenuCommon.UserUnit.InventoryNum_Quest );
					
					break;
				case MenuCommon.ItemCatalogCategory.Weapon:
				case MenuCommon.ItemCatalogCategory.NoOwnerItem:		// 書くのが抜けていた
				case MenuCommon.ItemCatalogCategory.ItemList:
				case MenuCommon.ItemCatalogCategory.ItemAlchemy:		// 書くのが抜けていた
				case MenuCommon.ItemCatalogCategory.ItemExAlchemy:
				case MenuCommon.ItemCatalogCategory.LevelUpMaterial_alchemy:
				case MenuCommon.ItemCatalogCategory.SkillPrismMaterial:
				case MenuCommon.ItemCatalogCategory.AdditionalMysticWeapon:
				case MenuCommon.ItemCatalogCategory.GilgameshPresent:
				case MenuCommon.ItemCatalogCategory.RecycleWeapon:
					
					updateDispNum( MenuCommon.UserItem.PossData.Count, MenuCommon.UserItem.InventoryNum + MenuCommon.UserItem.InventoryNum_Quest );
					
					break;
					
				}
				
			
				MenuUINumUpdate = false;
			}
		}

		// チュートリアルの終了処理
		if( IsTutorial && TutorialCommon.GetTutoId() == 10 && !TutorialCommon.IsActive() ) {
			IsTutorial = false;
			MenuCommon.Tutorial2.Progress = 11;
			MenuCommon.SaveTutorial();
			MenuCommon.DispInitInformation = false;
			tutorialFadeSkil = true;
			setUI( MenuCommon.UI.None, MenuCommon.UI2.None );
			dispMenuInputMaskAlpha();
			checkLoginBonus();
		}
		
	}

	/// <summary>
	/// Unloads assets, plays a sound, restores the party through ReturnFixParty, and closes the
	/// menu behind the input mask. Only after that does it start loading the title sequence.
	/// </summary>
	void pushReturnToTitleButton() {

        AssetLoader.Unload();
		SoundDrv.PlaySe("se1001");
		Menu_PartyScript.ReturnFixParty();
		closeMenuWindow();
		dispMenuInputMask();
		SeqList.Title.EntryLoading();

	}

}
