using UnityEngine;
using UnityEngine.UI;
public class TitleScreen : MonoBehaviour {
		public Canvas titleUI;
		public Canvas creditsUI;
		public Canvas shopUI;
		public Button quitButton;
		public Button editorButton;
		public Button resetData;
		
		void Start () {
				creditsUI.enabled = false;
				shopUI.enabled = false;
				titleUI.enabled = true;

		}
		
		void Update () {
				//Esc to quit
				if (Input.GetKeyDown (KeyCode.Escape)) {
						// On Android the back key also reports as Escape.
						QuitButton ();
				}
				//Reset QuitButton state when no touches are active
				if (Input.touchCount == 0) {
						// Toggling the component off and on runs its disable and enable handlers,
						// dropping any pressed or highlighted look; without touch input touchCount
						// stays zero, so this runs every frame.
						quitButton.enabled = false;
						quitButton.enabled = true;

				}
		}

		//Opens level select
		public void PlayButton () {
				ClickSound ();
				Application.LoadLevel ("LevelSelect");
		}
		
		//Opens level maker
		public void EditorButton () {
				ClickSound ();
				Application.LoadLevel ("PuzzleData");
		}
		
		//Quits
		public void QuitButton () {
				ClickSound ();
				Application.Quit ();
		}
		
		//Opens Credits
		public void CreditsButton () {
				ClickSound ();
				titleUI.enabled = false;
				creditsUI.enabled = true;
		}
		
		//Opens shop
		public void ShopButton () {
				ClickSound ();
				titleUI.enabled = false;
				shopUI.enabled = true;
		}
		
		//Back to title from more
		public void BackButton () {
				ClickSound ();
				creditsUI.enabled = false;
				shopUI.enabled = false;
				titleUI.enabled = true;
		}
		
		//Cupix store link
		public void CupixShopButton () {
				ClickSound ();
				Application.OpenURL ("market://details?id=com.examplestudio.Cupix");
		}
		
		//Revolve shop link
		public void RevolveShopButton () {
				ClickSound ();
				Application.OpenURL ("market://details?id=com.examplestudio.Revolve");
		}
		
		//Facebook button
		public void FacebookButton () {
				ClickSound ();
				Application.OpenURL ("https://www.facebook.com/ExampleStudioDevs");
		}
		
		//Twitter button
		public void TwitterButton () {
				ClickSound ();
				Application.OpenURL ("https://twitter.com/ExampleStudioDevs");
		}
		
		//Manages click sound
		private void ClickSound () {
				// Needs an object named "SFXManager" carrying that component; if it is missing
				// this throws, and the caller's scene load, quit or link never runs.
				SFXManager sfx = GameObject.Find ("SFXManager").GetComponent<SFXManager> ();
				sfx.PlayClick ();
		}
		
		//Wipes save puzzle data
		public void ResetData () {
				ClickSound ();
				GameManager game = GameObject.Find ("GameManager").GetComponent<GameManager> ();
				game.WipePuzzles ();
		}
}
