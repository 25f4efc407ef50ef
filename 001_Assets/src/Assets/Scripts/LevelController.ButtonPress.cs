/*
 * Maps a UI button id to a game action: starting, resuming or restarting, the hint window, leaving
 * to the menu or credits, moving to the previous or next level, toggling tutor help, and entering
 * mode -1. The result for most ids depends on gameMode, curWorld and curLevel. notValidTilUp is
 * set from the left mouse button state and makes later calls return early while it stays true.
 */
using UnityEngine;
public partial class LevelController : MonoBehaviour{
//FUNCTIONS
	public virtual void buttonPress(int id){
		// While the latch is true, every press is ignored. A press made with the left button held
		// sets the latch and blocks the presses after it.
		if(notValidTilUp){
			return;
		} else {
			notValidTilUp = Input.GetMouseButton(0);
		}
		// In gameMode 1, a positive inputBuffer swallows the press. Case 0 sets the buffer to 0.2.
		if(inputBuffer > 0 && gameMode == 1){
			return;
		}
		buttonSound();
		switch(id){
		// In gameMode 0 this button starts the game, in 2 it resumes, in 1 or 3 it restarts and
		// counts a retry, and in -2 it only hides chatter.
		case 0:
			inputBuffer = 0.2f;
			if(gameMode == 0){
				buttonSound();
				startGame();
				goJ();
				/* Start Game */
			} else if(gameMode == 2){
				buttonSound();
				resume();
				/* Resume */
			} else if(gameMode == 3 || gameMode == 1){
				unlock = 0;
				saved = false;
				buttonSound();
				chatter.hide();
				StartCoroutine (restart());
				retrys++;
				/* Restart */
			} else if(gameMode == -2){
				buttonSound();
				chatter.hide();
				/* Try AGain */
			}
			break;
		case 1:
			buttonSound();
			hint = 2;
			// Centres a 400x200 window; on a 1920x1080 screen its corner is at (760, 440).
			hintWinRect = new Rect(Screen.width / 2f - 200, Screen.height / 2f - 100, 400, 200);
			hintWin = true;
			holdDrag = true;
			break;
		case 2:
			buttonSound();
			// Worlds below 9 return to menu 1, world 9 to menu 2 and world 10 to menu 3. For any
			// other world, Passed.menu keeps its previous value.
			if(curWorld < 9){
				Passed.menu = 1;
			} else if(curWorld == 9){
				Passed.menu = 2;
			} else if(curWorld == 10){
				Passed.menu = 3;
			}
			// In edit mode this toggles the exit window instead of leaving. With toCut set,
			// credits play and the level restarts; otherwise the leave event with the retry count
			// is logged and the menu scene loads.
			if(Passed.edit){
				closeWindows();
				exitWin = !exitWin;
			} else if(toCut) {
				GA.API.Design.NewEvent("LeaveLevel:" + curWorld + ":" + curLevel, retrys);
				Passed.cutReturn = 0;
				toCredits();
				StartCoroutine (restart());
			} else {
				GA.API.Design.NewEvent("LeaveLevel:" + curWorld + ":" + curLevel, retrys);
				Application.LoadLevel("MenuNew");
			}
			break;
		case 3:
			buttonSound();
			Passed.menu = 0;
			if(Passed.edit){
				closeWindows();
				exitWin = !exitWin;
			} else if(toCut) {
				GA.API.Design.NewEvent("LeaveLevel:" + curWorld + ":" + curLevel, retrys);
				Passed.cutReturn = 0;
				toCredits();
				StartCoroutine (restart());
			} else {
				GA.API.Design.NewEvent("LeaveLevel:" + curWorld + ":" + curLevel, retrys);
				Application.LoadLevel("MenuNew");
			}
			break;
		case 4:
			// Blocks re-entry while a load is flagged.
			if(loading){
				return;
			}
			loading = true;
			unlock = 0;
			saved = false;
			buttonSound();
			chatter.hide();
			StartCoroutine (restart());
			retrys++;
			loading = false;
			break;
		case 5:
			if(loading){
				return;
			}
			// World 10 steps through online levels instead of level files.
			if(prevLev && curWorld != 10){
				loading = true;
				chatter.clear();
				tutor.hDisplay = false;
				unlock = 0;
				saved = false;
				buttonSound();
				if(toCut){
					GA.API.Design.NewEvent("LeaveLevel:" + curWorld + ":" + curLevel, retrys);
					Passed.cutReturn = 0;
					toCredits();
					StartCoroutine (restart());
				} else {
					GA.API.Design.NewEvent("LeaveLevel:" + curWorld + ":" + curLevel, retrys);
					// Stepping back from level 1 wraps to level 15 of the previous world, for
					// example world 3 level 1 becomes world 2 level 15, and textures are reloaded.
					if(curLevel > 1){
						curLevel--;
						newLv();
					} else {
						curWorld--;
						Passed.world = curWorld;
						curLevel = 15;
						loadTexs();
					}
					seenBriefing = false;
					objects = loadLevelFile();
					StartCoroutine (restart());
					retrys = 0;
				}
			} else if(curWorld == 10 && Passed.pOnline){
				loading = true;
				unlock = 0;
				saved = false;
				buttonSound();
				seenBriefing = false;
				retrys = 0;
				GA.API.Design.NewEvent("LeaveLevel:PrevOnline", retrys);
				prevOnline();
			}
			break;
		case 6:
			if(loading){
				return;
			}
			if(nextLev && curWorld != 10){
				loading = true;
				chatter.clear();
				tutor.hDisplay = false;
				unlock = 0;
				saved = false;
				buttonSound();
				if(toCut){
					Passed.cutReturn = 0;
					GA.API.Design.NewEvent("LeaveLevel:" + curWorld + ":" + curLevel, retrys);
					toCredits();
					StartCoroutine (restart());
				} else {
					// Past level 15 the game moves to level 1 of the next world and loads the menu
					// scene with Passed.menu set to 15.
					if(curLevel < 15){
						GA.API.Design.NewEvent("LeaveLevel:" + curWorld + ":" + curLevel, retrys);
						curLevel++;
						newLv();
					} else {
						GA.API.Design.NewEvent("LeaveLevel:" + curWorld + ":" + curLevel, retrys);
						curWorld++;
						Passed.world = curWorld;
						curLevel = 1;
						Passed.menu = 15;
						Application.LoadLevel("MenuNew");
					}
					seenBriefing = false;
					objects = loadLevelFile();
					StartCoroutine (restart());
					retrys = 0;
				}
			} else if(curWorld == 10 && Passed.nOnline){
				loading = true;
				unlock = 0;
				saved = false;
				buttonSound();
				seenBriefing = false;
				retrys = 0;
				GA.API.Design.NewEvent("LeaveLevel:NextOnline", retrys);
				nextOnline();
			}
			break;
		case 7:
			if(!tutor.hDisplay){
				tutor.hWorld = curWorld;
				tutor.hDisplay = true;
			} else {
				tutor.hDisplay = false;
			}
			break;
		case 8:
			// Stores gameMode and music volume in oldGM and mVol, pausing first if in mode 1. A
			// repeat press in mode -1 leaves the stored values unchanged.
			if(gameMode != -1){
				if(gameMode == 1){
					pause();
				}
				oldGM = gameMode;
				mVol = music.volume;
				gameMode = -1;
			}
			break;
		}
	}
}
