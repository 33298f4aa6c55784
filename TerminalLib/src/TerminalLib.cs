/*
 * Unity entry point. MainMono forwards Unity's Start, Update, OnGUI, OnDestroy and
 * OnApplicationQuit callbacks to one StateMachine kept in a static field, so every scene holding a
 * MainMono drives the same machine. The file also holds a component that moves a renderer to the
 * "Gameplay" sorting layer and a resource loader built from a file-system loader and a Unity
 * resource loader.
 */
using AbstractStateMachineLib;
using EditorStateLib;
using MosaicStateLib;
using PuzzleStateLib;
using UnityEngine;
using DataBaseLib;
using StateMachineDataLib;
using AuthStateLib;
using InitStateLib;
using SplashScreenStateLib;
using AssetBundleLoadingStateLib;
using MainMenuStateLib;
using EpisodeMenuStateLib;
using LevelMenuStateLib;
using UtilsLib;
using InterfacesLib;
using MessagePanelGui = AbstractStateMachineLib.MessagePanelGui;
using GuiLib;
using System;
using CategoryTheoryLib;

namespace TerminalLib {
	//We have to join scenes and singletons
	public class MainMono : MonoBehaviour {
		private bool Interupted;
		public bool RescaleGui;
		public bool StartGame;
		private bool ShowGui = true;
		/// <summary>
		/// Shared by all MainMono instances and created lazily by the property below; GetDataBase
		/// reads the field directly, so it needs the field to be created first.
		/// </summary>
		public static StateMachine _stateMachine = null;

		private StateMachine StateMachine {
			get {
				if (_stateMachine == null) {
					_stateMachine = new StateMachine();
				}
				return _stateMachine;
			}
		}

		public static DataBase GetDataBase() {
			return _stateMachine.StateMachineData.DataBase;
		}

		void Start() {
			if (StartGame) {
				// Only the first scene initialises the machine; later scene loads just log.
				if (!StateMachine.Inited) {
					StateMachine.Init();				
				} else {
					StateMachine.StateMachineData.LogMessager.Log(LogMessageType.System, "Scene loaded");
				}
			}
		}
		
		void Update() {
			float elapse = Time.deltaTime;
			try {
				if (!Interupted) {
					StateMachine.OnUpdate(elapse);
				}
			} catch (System.Exception e) {
				// The exception is logged with the current phase and then rethrown.
				StateMachine.StateMachineData.LogMessager.Error("Exception: ", e, StateMachine.Phase);
				throw;
			}
		}
		
		void OnGUI() {
			if (Interupted) {
				return;
			}
			if (!ShowGui) {
				return;
			}
			if (StateMachine != null && StateMachine.ErrorLog != null) {
				GUILayout.Label(StateMachine.ErrorLog);
			}
			StateMachine.OnGui();
		}

		private void OnDestroy() {
			StateMachine.OnDestroy();
		}

		private void OnApplicationQuit() {
			StateMachine.OnApplicationQuit();
			StateMachine.StateMachineData.LogMessager.OnApplicationQuit();
		}

		void OnApplicationPause(bool pause) {
		}
	}

	public class SortingOrderMono : MonoBehaviour {
		void Start() {
			Renderer renderer = GetComponent<Renderer>();
			renderer.sortingLayerName = "Gameplay";
		}
	}

	public class AndroidResourceLoader : AlternativeResourceLoader {
		/// <summary>
		/// Gives the base class a file-system loader over persistentPath and a Unity loader over
		/// resourcePath.
		/// </summary>
		public AndroidResourceLoader(string persistentPath, string resourcePath, LogMessager logMessager)
			: base(new SystemResourceLoader(persistentPath), new UnityResourceLoader(resourcePath, logMessager)) {
		}
	}
}
