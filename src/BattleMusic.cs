/*
 * Plays the deployment clip on a loop from the start, then switches to the battle clip on a loop
 * when the game manager reports the Battle state. Every frame it moves its own object to the
 * position of the first camera found at start, so the music source stays at the camera.
 */
using UnityEngine;

public class BattleMusic : MonoBehaviour
{
    public AudioClip DeploymentAudioClip;
    public AudioClip BattleAudioClip;

    private AudioSource _audioSource;
    public AudioSource AudioSource
    {
        // Looked up on first use and cached, so the AudioSource must sit on this same object.
        get { return this._audioSource ?? (this._audioSource = this.GetComponent<AudioSource>()); }
    }

    private GameManager _gameManager;
    public GameManager GameManager
    {
        get { return this._gameManager ?? (this._gameManager = UnityEngine.Object.FindObjectOfType<GameManager>()); }
    }

    private Transform _cameraTransform;

    // Use this for initialization
    private void Start()
    {
        var camera = FindObjectOfType<Camera>();
        if (camera != null)
        {
            this._cameraTransform = camera.transform;
        }

        this.GameManager.GameStateChanged += GameManager_GameStateChanged;
        this.AudioSource.clip = this.DeploymentAudioClip;
        this.AudioSource.Play();
        this.AudioSource.loop = true;
    }

    private void GameManager_GameStateChanged(GameStateEnum state)
    {

        if (state == GameStateEnum.Battle)
        {

            this.AudioSource.clip = this.BattleAudioClip;
            this.AudioSource.Play();
            this.AudioSource.loop = true;
        }
    }

    public void Update()
    {
        // Unity's bool check on an object is false when no camera was found and also once that
        // camera is destroyed, so in either case the object stops following.
        if (this._cameraTransform)
        {
            this.transform.position = this._cameraTransform.transform.position;
        }

    }
}
