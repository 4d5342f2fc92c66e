using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialManager : Singleton<TutorialManager>
{
    public GameObject[] instructions; //both just panels of instructions 
    public GameObject[] instructionPanels;
    public GameObject swipeObject;

    /*
        0 swipe and dop it
        1 tap
        2 erect
        3 fall
    */
    public enum TutorialInstructions
    {
        none = -1,
        swipe = 0,
        tap,
        erect,
        fall
    }
    private int currentTopples;         //the number of topples so far

    private bool moveToNext;            //if the player has done somthing that tells us to move on
    private TutorialInstructions currentInstruction;

    public int topplesToSlowTimeAt = 3; //at what toppele will time be slowed

    private void Start()
    {
    }

    public void StartTutorial() //calling our tutorial will trigger it to run
    {
        currentInstruction = TutorialInstructions.swipe;
        ShowInstruction(TutorialInstructions.swipe);
    }

    public void Reset()
    {
        Time.timeScale = 1f; //times is normal
        currentInstruction = TutorialInstructions.swipe;
        StopAllCoroutines(); //stops all coroutines
        swipeObject.SetActive(false);
        ShowInstruction(TutorialInstructions.none);
    }

    private void ShowInstruction(TutorialInstructions instruction) {
        for(int i = 0; i < instructions.Length; i++) {
            instructionPanels[i].SetActive(i == (int)instruction); //last part of line básicamente will result in a boolean
        }
    }

    public void OnNextPressed() {
        if(currentInstruction != TutorialInstructions.fall) { //basically all the way from swipe to erect
            currentInstruction = (TutorialInstructions)((int)currentInstruction + 1); //transform it from int to enum beccause .current is an enum
        } else {
            LeaveTutorial(); //basically outro and then starting the game
        }
        ShowInstruction(currentInstruction);
    }

    private IEnumerator RunTutorial() {
        int randomTopples = Random.Range(3, 6);
        currentInstruction = TutorialInstructions.swipe;
        ShowInstruction(currentInstruction);

        yield return new WaitForSeconds(1f);
        swipeObject.SetActive(true);
        yield return new WaitForSeconds(0.3f);

        moveToNext = false;
        GamePlayManager.Instance.stickController.OnUserSwiped(0.20f, new Vector2(0.1f, 1f));
        OnUserSwiped();

        while(!moveToNext) //wait until the player has made the swipe
        {
            yield return new WaitForEndOfFrame();
        }

        moveToNext = false;
        currentInstruction = TutorialInstructions.none;
        ShowInstruction(currentInstruction);
        currentTopples = 0;

        while(currentTopples < randomTopples) {
            yield return new WaitForEndOfFrame();
        }
        swipeObject.SetActive(false);

        while (GamePlayManager.Instance.stickController.stickAnimController.GetAnimationProgress() < 0.7f) {
            yield return new WaitForEndOfFrame();
        }

        Time.timeScale = 0.2f;
        moveToNext = false;

        currentInstruction = TutorialInstructions.tap;
        ShowInstruction(currentInstruction);
        yield return new WaitForSecondsRealtime(0.5f);
        OnUserTapped();
        Time.timeScale = 1f;

        yield return new WaitForSecondsRealtime(2f);
        StartCoroutine("RunTutorial");
    }

    public void LeaveTutorial()
    {
        Reset();
        UIManager.Instance.ShowTutorial(false);

        PlayerPrefsManager.HasPlayedTutorial = true;
        GamePlayManager.Instance.showTutorial = false;
    }

    public void OnUserSwiped() {
        if(currentInstruction == TutorialInstructions.swipe) {
            moveToNext = true;
        }
    }

    public void OnUserTapped() {
        if(currentInstruction == TutorialInstructions.tap) {
            GamePlayManager.Instance.stickController.stickCollisionDetector.CheckForTap();
            moveToNext = true;
        } else if(currentInstruction == TutorialInstructions.erect) {
            PlayerPrefsManager.HasPlayedTutorial = true;
            moveToNext = true;
            StopAllCoroutines();
            GamePlayManager.Instance.showTutorial = false;
            GamePlayManager.Instance.Reset();
            UIManager.Instance.ShowScreen(GameScreens.home);
        } else if(currentInstruction == TutorialInstructions.fall) {
            GamePlayManager.Instance.showTutorial = true;
            moveToNext = true;
            StopAllCoroutines();
            GamePlayManager.Instance.Reset();
            GamePlayManager.Instance.StartGame();
        }
    }

    public void OnStickTopple() {
        currentTopples++;
    }

    public void OnStickErect() {
        currentInstruction = TutorialInstructions.erect;
        ShowInstruction(currentInstruction);
        moveToNext = true;
    }

    public void OnStickFall() {
        currentInstruction = TutorialInstructions.fall;
        ShowInstruction(currentInstruction);
        moveToNext = true;
        Invoke("LeaveTutorial", 2); //2 seconds
    }
}
