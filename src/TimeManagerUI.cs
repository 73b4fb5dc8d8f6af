/*
 * Battle speed controls. TimeSteps lists multipliers from fastest to stopped, and _currenTimeStep
 * records the active entry. SwitchToStep is the one place that writes ConstTimeScale.TimeScale,
 * updates the speed label, stores the step and refreshes the buttons. Next moves toward the start
 * of the list (faster) and Prev toward the end (slower). The panel is hidden at Start and shown
 * when GameManager reports the Battle state, together with a button that reloads the scene.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TimeManagerUI : MonoBehaviour {
    public Sprite PlaySprite;
    public Sprite PauseSprite;
    public Image PausePlayeImage;

    public Button SpeedUpButton;
    public Button SpeedDownButton;
    public Text SpeedText;

    public Transform MainPanel;

    public Transform ResetBtn;

    /// <summary>
    /// Order matters: index 0 is fastest, and SwitchToNext moves to a lower index. Start and Play
    /// need an entry equal to 1, and Pause needs one equal to 0; otherwise First throws
    /// InvalidOperationException.
    /// </summary>
    public List<TimeStep> TimeSteps = new List<TimeStep>() {
        new TimeStep() {
            TimeMultiplier = 1f
        },
        new TimeStep() {
            TimeMultiplier = 0.75f
        },
        new TimeStep() {
            TimeMultiplier = 0.5f
        },
        new TimeStep() {
            TimeMultiplier = 0.25f
        },
        new TimeStep() {
            TimeMultiplier = 0.1f
        },
        new TimeStep() {
            TimeMultiplier = 0f
        },
    };

    private ConstTimeScale _constTimeScale;

    public ConstTimeScale ConstTimeScale =>
        _constTimeScale ?? (_constTimeScale = FindObjectOfType<ConstTimeScale>());

    private GameManager _gameManager;

    public GameManager GameManager => _gameManager ?? (_gameManager = FindObjectOfType<GameManager>());

    /// <summary>
    /// Null until Start runs, and IsPaused reads it, so Start must run first.
    /// </summary>
    private TimeStep _currenTimeStep;

    /// <summary>
    /// Uses a tolerance test, so a multiplier within float.Epsilon of 0 counts as paused.
    /// </summary>
    public bool IsPaused => Math.Abs(this._currenTimeStep.TimeMultiplier) < float.Epsilon;

    // Use this for initialization
    void Start () {
        // Begins at normal speed. SwitchToStep then sets the scale, the label and the button
        // states in one pass.
        _currenTimeStep = TimeSteps.First(x => Math.Abs(x.TimeMultiplier - 1f) < float.Epsilon);

        this.SwitchToStep(_currenTimeStep);
	    this.Hide();

        this.GameManager.GameStateChanged += GameManager_GameStateChanged;

        if(ResetBtn != null)
        {
            // ResetBtn is optional. Its click handler is attached here in code.
            ResetBtn.GetComponent<Button>().onClick.AddListener(ResetLevel);
        }
    }

    /// <summary>
    /// Only the Battle state shows the panel. Other states leave it as it is.
    /// </summary>
    private void GameManager_GameStateChanged(GameStateEnum state)
    {
        if(state == GameStateEnum.Battle)
        {
            this.Show();
        }
    }

    private void Refresh()
    {
        // Disables each button at its end of the list. With the six default steps, Up is off at 1
        // and Down is off at 0.
        this.SpeedUpButton.interactable = this.CanSwitchToNext(_currenTimeStep);
        this.SpeedDownButton.interactable = this.CanSwitchToPrev(_currenTimeStep);
        this.PausePlayeImage.sprite = this.IsPaused ? PlaySprite : PauseSprite;
    }

    /// <summary>
    /// For example, from 0.5 (index 2) the index goes to 1, giving 0.75. At index 0 this would
    /// throw ArgumentOutOfRangeException, so it relies on the button already being disabled.
    /// </summary>
    public void SwitchToNext()
    {
        var index = this.TimeSteps.IndexOf(_currenTimeStep);
        // IndexOf compares TimeStep by reference, because the class does not override Equals. The
        // current step must therefore be one of the list's own instances.
        var nextStep = this.TimeSteps[--index];
        this.SwitchToStep(nextStep);
        this.Refresh();
    }

    public void SwitchToPrev()
    {
        var index = this.TimeSteps.IndexOf(_currenTimeStep);
        // For example, from 0.5 (index 2) the index goes to 3, giving 0.25.
        var nextStep = this.TimeSteps[++index];
        this.SwitchToStep(nextStep);
        this.Refresh();
    }

    public void TogglePlayPause()
    {
        if (IsPaused)
        {
            Play();
        }
        else
        {
            Pause();
        }
    }

    public void Pause()
    {
        var pausedStep = this.TimeSteps.First(x => Math.Abs(x.TimeMultiplier) < float.Epsilon);
        this.SwitchToStep(pausedStep);
    }

    public void Play()
    {
        var playStep = this.TimeSteps.First(x => Math.Abs(x.TimeMultiplier - 1f) < float.Epsilon);
        this.SwitchToStep(playStep);
    }

    /// <summary>
    /// Checks _currenTimeStep, not its argument, by trying the index and catching the failure. At
    /// index 0, index -1 throws, so the result is false. A step not in the list gives IndexOf -1
    /// and index -2, which is also false.
    /// </summary>
    public bool CanSwitchToNext(TimeStep timeStep)
    {
        try
        {
            var index = this.TimeSteps.IndexOf(_currenTimeStep);
            var nextStep = this.TimeSteps[--index];
            return true;
        }
        catch (Exception exception)
        {
            return false;
        }
    }

    /// <summary>
    /// At the last index, indexing past the end throws, so the result is false. A step not in the
    /// list gives IndexOf -1, which moves to index 0, so the result is true.
    /// </summary>
    public bool CanSwitchToPrev(TimeStep timeStep)
    {
        try
        {
            var index = this.TimeSteps.IndexOf(_currenTimeStep);
            var nextStep = this.TimeSteps[++index];
            return true;
        }
        catch (Exception exception)
        {
            return false;
        }
    }

    public void SwitchToStep(TimeStep timeStep)
    {
        this.ConstTimeScale.TimeScale = timeStep.TimeMultiplier;
        // Multipliers of zero or less show the pause word instead of a number.
        if(timeStep.TimeMultiplier > 0f)
        {
            switch (LanguageChangeManager.CurrentLanguage)
            {
                case LanguageEnum.English:
                    // The format "#.00" drops the leading zero: 1 shows "1.00", 0.75 shows ".75"
                    // and 0.1 shows ".10". A language outside the three cases leaves the label
                    // unchanged.
                    SpeedText.text = $"Time {this.ConstTimeScale.TimeScale.ToString("#.00")}";
                    break;
                case LanguageEnum.Russian:
                    SpeedText.text = $"Время {this.ConstTimeScale.TimeScale.ToString("#.00")}";
                    break;
                case LanguageEnum.Ukranian:
                    SpeedText.text = $"Час {this.ConstTimeScale.TimeScale.ToString("#.00")}";
                    break;
            }
        }
        else
        {
            switch (LanguageChangeManager.CurrentLanguage)
            {
                case LanguageEnum.English:
                    SpeedText.text = "Pause";
                    break;
                case LanguageEnum.Russian:
                    SpeedText.text = "Пауза";
                    break;
                case LanguageEnum.Ukranian:
                    SpeedText.text = "Пауза";
                    break;
            }
            
        }
        

        // Stored before Refresh so the button states are worked out from the new step.
        this._currenTimeStep = timeStep;
        this.Refresh();
    }

    private void ResetLevel()
    {
        // Reloads the active scene by name, which restarts the level from scratch.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void Show()
    {
        this.MainPanel.gameObject.SetActive(true);
        if(ResetBtn != null)
        {
            ResetBtn.gameObject.SetActive(true);
        }
    }

    public void Hide()
    {
        this.MainPanel.gameObject.SetActive(false);
        if (ResetBtn != null)
        {
            ResetBtn.gameObject.SetActive(false);
        }
    }
}

/// <summary>
/// A plain class with one field and no equality members, so list lookups match by reference.
/// </summary>
public class TimeStep
{
    public float TimeMultiplier;
}
