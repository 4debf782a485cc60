/*
 * Runs the prologue's short dialog sequences over the game and pauses the game while a line is
 * shown. ShowStep picks one of three sequences and starts coShow, which positions the bubble, sets
 * the localized line and restarts the typewriter. OnClick_Dialog first completes the typing. A
 * second tap hides the bubble, resumes the game, and either shows the next line or stops. The
 * third sequence marks the prologue finished.
 */
using UnityEngine;
using System.Collections;
using Sysanex;

public class Prologue : SingletonMono_Destroyable<Prologue>
{
    public GameObject main;
    public GameObject dialog;
    public UISprite frame;
    public UILabel text;

    public AnimationCurve curve;
    public TypewriterEffect typeEffect;

    eDialogDirection currentDirection;

    const float ANI_TIME = 0.4f;

    /// <summary>
    /// Sequence chosen by ShowStep: 1, 2, or 3 for any other value.
    /// </summary>
    int prolougeStep = 0;

    eDialogStep currentStep = eDialogStep.STEP1_LEFT;
    bool inverseEffect = false;
    float sumTime = 0f;

    public void Show(bool show)
    {
        main.SetActive(show);

        if (show)
        {
            HeroUI.Instance.UpdateAll();
        }
    }

    public void ShowStep(int step)
    {
        Show(true);
        HideDialog();

        CombatTextManager.Instance.DestroyAll();
        BulletManager.Instance.DestroyAll();

        prolougeStep = step;

        // English and Japanese type at 22 characters per second; every other language types at 9.
        if (Singleton<Locale>.Instance.GetCurrentSupportLanguage() == eSupportLanguage.English || Singleton<Locale>.Instance.GetCurrentSupportLanguage() == eSupportLanguage.Japanese)
        {
            text.GetComponent<TypewriterEffect>().charsPerSecond = 22;
        }
        else
        {
            text.GetComponent<TypewriterEffect>().charsPerSecond = 9;
        }

        // Sequence 1 starts at STEP1_LEFT, sequence 2 at STEP2_RIGHT after a longer 0.3 s delay,
        // and any other value at STEP3_LEFT.
        if (step == 1)
        {
            currentStep = eDialogStep.STEP1_LEFT;
            currentDirection = eDialogDirection.LEFT;
            Show(currentStep, 0.1f);
        }
        else if (step == 2)
        {
            currentStep = eDialogStep.STEP2_RIGHT;
            currentDirection = eDialogDirection.RIGHT;
            Show(currentStep, 0.3f);
        }
        else
        {
            currentStep = eDialogStep.STEP3_LEFT;
            currentDirection = eDialogDirection.LEFT;
            Show(currentStep, 0.1f);
        }
    }

    void HideDialog()
    {
        dialog.SetActive(false);
    }

    void Update()
    {
    }

    void Show(eDialogStep step, float delay = 0.1f)
    {
        StartCoroutine(coShow(step, delay));
    }

    bool finishedTypEffect = false;
    bool readyToEffect = false;
    IEnumerator coShow(eDialogStep step, float delay)
    {
        // The game stays paused until OnClick_Dialog closes this line.
        GameManager.Instance.SetPause(true);
        finishedTypEffect = false;
        readyToEffect = false;

        text.text = string.Empty;

        yield return new WaitForSeconds(delay);

        main.SetActive(true);
        dialog.SetActive(true);

        text.enabled = false;

        currentStep = step;
        inverseEffect = false;
        sumTime = 0f;

        switch (currentStep)
        {
            case eDialogStep.STEP1_LEFT:
                text.text = Locale.Text("이제 마지막인건가..");
                dialog.transform.localPosition = new Vector3(-187.91f, 1011.3f);
                break;

            case eDialogStep.STEP1_RIGHT:
                dialog.transform.localPosition = new Vector3(107.7f, 1041.9f);
                text.text = Locale.Text("절망을 보여주겠다.");
                break;

            case eDialogStep.STEP2_RIGHT:
                dialog.transform.localPosition = new Vector3(154.4f, 1081.74f);
                text.text = Locale.Text("먹이감들이 찾아왔군.");
                break;

            case eDialogStep.STEP2_LEFT:
                dialog.transform.localPosition = new Vector3(-187.91f, 1115.3f);
                text.text = Locale.Text("처치해 주마!");
                break;

            case eDialogStep.STEP3_LEFT:
                dialog.transform.localPosition = new Vector3(-189.21f, 1011.3f);
                text.text = Locale.Text("이렇게 강할 줄이야..\r\n다시 환생을..");
                break;
        }

        text.enabled = true;
        // OnFinishTypeEffect ignores finish callbacks that arrive in the next 0.2 s, because
        // readyToEffect is still false until SetBeginTypeEffect runs.
        Invoke("SetBeginTypeEffect", 0.2f);
        typeEffect.ResetToBeginning();
    }

    void SetBeginTypeEffect()
    {
        readyToEffect = true;
    }

    public void OnClick_Dialog()
    {
        SoundManager.PlayButtonClick();

        // The first tap completes the typing; the next tap closes the line.
        if (finishedTypEffect == false)
        {
            typeEffect.Finish();
            finishedTypEffect = true;
        }
        else
        {
            HideDialog();
            readyToEffect = false;

            GameManager.Instance.SetPause(false);

            // Sequence 1 stops after STEP1_RIGHT and sequence 2 after STEP2_LEFT. Sequence 3 stops
            // after its single line and sets finishedProlouge.
            if (prolougeStep == 1 && currentStep == eDialogStep.STEP1_RIGHT) return;
            if (prolougeStep == 2 && currentStep == eDialogStep.STEP2_LEFT) return;
            if (prolougeStep == 3)
            {
                finishedProlouge = true;
                main.SetActive(false);
                return;
            }

            // Relies on the declaration order of eDialogStep: STEP1_LEFT + 1 must be STEP1_RIGHT
            // and STEP2_RIGHT + 1 must be STEP2_LEFT for the checks below to match.
            eDialogStep nextStep = currentStep + 1;
            if (prolougeStep == 1)
            {
                if (nextStep == eDialogStep.STEP1_RIGHT)
                {
                    currentDirection = eDialogDirection.RIGHT;
                }

            }
            else if (prolougeStep == 2)
            {
                if (nextStep == eDialogStep.STEP2_LEFT)
                {
                    currentDirection = eDialogDirection.LEFT;
                }
            }

            Show(nextStep);
        }
    }

    /// <summary>
    /// Called when typing completes; ignored until SetBeginTypeEffect has run for the current line.
    /// </summary>
    public void OnFinishTypeEffect()
    {
        if (readyToEffect == false) return;

        finishedTypEffect = true;
    }

    bool finishedProlouge = false;
    public bool IsFinishedProlouge()
    {
        return finishedProlouge;
    }
}
