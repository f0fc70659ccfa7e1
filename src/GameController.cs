/*
 * Runs one race scene and its menus. Start places the player car at the tagged start spot,
 * re-enables its driving, collision and HUD components, activates the AI cars and their paths, and
 * sets GameState to "Play". Each frame, OnGUI reads that string to choose between the title
 * screen, the running score and the game-over panel. ResetGame gives this controller to the car's
 * CollisionDetect and MotorGUI components. GameOver and Timeover end a round: they save score,
 * high score and coins to PlayerPrefs, hide the controls, may show an ad and report the score to
 * the social platform.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

public class GameController : MonoBehaviour {
	
	public Texture2D BGtexture;
	public GameObject Car;
	public GameObject CarControls;
    public GameObject AIcar1, AIcar2, AIcar3;
    public GameObject path1, path2, path3;
	public GUIStyle plybtnstyle;
	public GUIStyle MoreGamebtnstyle;
    public GUIStyle SoundBtnstyle;
    public GUIStyle SoundBtnstyle2;
    public AudioClip Buttonclicksound;

    public bool sound;
	
	private Vector3 scale;
	

	/// <summary>
	/// Compared as exact strings "Title", "Play" and "GameOver". Any other value draws nothing but
	/// still sets GUI.depth. Start always goes through ResetGame, so the scene begins in "Play".
	/// </summary>
	public string GameState;
	
	public AudioSource CrashSound;
	public GUIStyle scorestyle;
	public GUIStyle scorestyle2;
	public GUIStyle playagainbutton;
	public GUIStyle gamecenterbutton;
	public GUIStyle homebutton;
	public GUIStyle freegames;
	public int score;
	public int highscore;
	public Texture darkTex;
	public UnityStandardAssets.Vehicles.Car.CarController carscript;



	public bool PaidVersion;

    /// <summary>
    /// Offsets of the in-play score label from the right and bottom of the reference canvas, e.g.
    /// x1 = 300 puts its left edge at 2048 - 300 = 1748.
    /// </summary>
    public int x1, y1;
	
	// Original size. Feel free to change any values
    public float originalWidth = 2048;
    public float originalHeight = 1536;
	 
    private void Awake() {
        Application.targetFrameRate = 60;
    }

    private void Start() {
		// ResetGame runs before the music choice, so the round is already live while the tracks
		// are being set.
		ResetGame ();
        // PlayerPrefs.GetInt returns 0 for a missing key, so with no saved "sound" value all four
        // tracks are paused and sound starts off.
        if (PlayerPrefs.GetInt("sound") == 1)
        {
            // Build indices 1 to 4 each play their own track and pause the other three. Any other
            // index plays none, yet sound is still set true.
            if (Application.loadedLevel == 1)
            {
                AdsControl.Instance.lvl1music.Play();
                AdsControl.Instance.lvl2music.Pause();
                AdsControl.Instance.lvl3music.Pause();
                AdsControl.Instance.lvl4music.Pause();
            }

            if (Application.loadedLevel == 2)
            {
                AdsControl.Instance.lvl2music.Play();
                AdsControl.Instance.lvl1music.Pause();
                AdsControl.Instance.lvl3music.Pause();
                AdsControl.Instance.lvl4music.Pause();
            }

            if (Application.loadedLevel == 3)
            {
                AdsControl.Instance.lvl3music.Play();
                AdsControl.Instance.lvl2music.Pause();
                AdsControl.Instance.lvl1music.Pause();
                AdsControl.Instance.lvl4music.Pause();
            }
            if (Application.loadedLevel == 4)
            {
                AdsControl.Instance.lvl4music.Play();
                AdsControl.Instance.lvl2music.Pause();
                AdsControl.Instance.lvl3music.Pause();
                AdsControl.Instance.lvl1music.Pause();
            }
            sound = true;
        }
        else
        {
            AdsControl.Instance.lvl4music.Pause();
            AdsControl.Instance.lvl2music.Pause();
            AdsControl.Instance.lvl3music.Pause();
            AdsControl.Instance.lvl1music.Pause();
            sound = false;
        }

		
	}

    void OnGUI() {
		// On a 1024x768 screen both factors are 0.5, so the play button at (1024, 968, 810, 270)
		// lands at (512, 484) and measures 405x135. A screen with another aspect ratio stretches
		// the axes unevenly.
		scale.x = Screen.width/originalWidth; // calculate hor scale
		scale.y = Screen.height/originalHeight; // calculate vert scale
		scale.z = 1;
		// Restored at the end of OnGUI so the scaling does not carry over to other GUI drawn later
		// in the frame.
		var svMat = GUI.matrix; // save current matrix
		// substitute matrix - only scale is altered from standard
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, scale);
		
		if(GameState == "Title")
		{
			// draw your GUI controls here:
			//draw background
			GUI.DrawTexture(new Rect(0,0,originalWidth, originalHeight),BGtexture);
			
			// draw play game button.
            if(GUI.Button(new Rect(1024, 968, 810, 270), "", plybtnstyle))
			{
                AudioSource.PlayClipAtPoint(Buttonclicksound, Camera.main.transform.position);
                // Reloading the current scene runs Start again, which is how a new round is set
                // up.
                Application.LoadLevel(Application.loadedLevel);
			}
			// draw play more games button.
			if(!PaidVersion)
			{
                if (GUI.Button(new Rect(1024, 1198, 810, 270), "", MoreGamebtnstyle))
                {
                    AdsControl.Instance.showAds();
                    AudioSource.PlayClipAtPoint(Buttonclicksound, Camera.main.transform.position);
                }
			}

            //buttons for control GAME SOUND effects
            if(sound)
            {
                    if (GUI.Button(new Rect(200, 1248, 200, 200), "", SoundBtnstyle))
                    {
                        AudioSource.PlayClipAtPoint(Buttonclicksound, Camera.main.transform.position);
                        sound = false;
                        PlayerPrefs.SetInt("sound",0);
                        // This toggles only the AudioSource on this object. The level tracks are
                        // paused or played only when Start next runs, and that reads the "sound"
                        // value saved here.
                        this.GetComponent<AudioSource>().Pause();
                        
                    }
            }
            else
            {
                    if (GUI.Button(new Rect(200, 1248, 200, 200), "", SoundBtnstyle2))
                    {
                        sound = true;
                        this.GetComponent<AudioSource>().Play();
                        AudioSource.PlayClipAtPoint(Buttonclicksound, Camera.main.transform.position);
                        PlayerPrefs.SetInt("sound",1);
                        

                    }
            }


        }
        else if(GameState == "GameOver")
		{
			// Panel rects are measured back from the reference width and height, e.g.
			// originalWidth - 1184 = 864 from the left.
			GUI.DrawTexture(new Rect(0,0,originalWidth, originalHeight),darkTex);

            //Draw Gameover Title
			GUI.Label(new Rect(originalWidth-1184,originalHeight-1408, 960, 320), "Game Over", scorestyle);

            //Draw highscore Title
			GUI.Label(new Rect(originalWidth-1592,originalHeight-982, 960, 320), "Highscore :", scorestyle);

            //Draw score Title
			GUI.Label(new Rect(originalWidth-1600,originalHeight-758, 960, 320), "Score :", scorestyle);
			
            //Draw coins Title
			GUI.Label(new Rect(originalWidth-1600,originalHeight-598, 960, 320), "Coins :", scorestyle);

			//Draw highscore
			GUI.Label(new Rect(originalWidth-678,originalHeight-972, 960, 320), highscore.ToString(), scorestyle);

            //Draw score
			GUI.Label(new Rect(originalWidth-678,originalHeight-758, 960, 320), score.ToString(), scorestyle);

            //Draw coins
            GUI.Label(new Rect(originalWidth-678,originalHeight-598, 960, 320), PlayerPrefs.GetInt("Coins").ToString(), scorestyle);

            //Draw HOme Button
			if(GUI.Button(new Rect(originalWidth-1944,originalHeight-256,288,224),"", homebutton))
			{
                AudioSource.PlayClipAtPoint(Buttonclicksound, Camera.main.transform.position);
				// GameObject.Find needs an active object named "Timer" in the scene at this point.
				// The home path destroys it, while play again keeps it.
				Destroy(Car);
				Destroy(GameObject.Find ("Timer").gameObject);
				PlayerPrefs.SetInt("Restart",0);
                Application.LoadLevel(0);
            }
            //Draw Play Again Button
			if(GUI.Button(new Rect(originalWidth-870,originalHeight-400,640,224),"", playagainbutton) )
			{
                AudioSource.PlayClipAtPoint(Buttonclicksound, Camera.main.transform.position);
				// Keeps the Timer alive through the reload so the next round reuses it.
				DontDestroyOnLoad (GameObject.Find ("Timer").gameObject);
                Application.LoadLevel(Application.loadedLevel);

            }
					
         
        }
		

            GUI.depth = 0;

		if (GameState == "Play")
		{

            //Draw Score
			GUI.Label (new Rect (originalWidth - x1, originalHeight - y1, 100, 100),  ((int)carscript.score).ToString() , scorestyle2);
			
        }
		
		
		GUI.matrix = svMat; // restore matrix
	}
	
	/// <summary>
	/// Needs objects tagged "Player" and "StartSpot", and an AutoCam whose parent's child at index
	/// 1 carries a FreeLookCam. The car copies the start spot's position, rotation and scale.
	/// </summary>
	private void ResetGame()
	{
		Car = GameObject.FindGameObjectWithTag("Player");
		Car.transform.position = GameObject.FindGameObjectWithTag("StartSpot").transform.position;
		Car.transform.rotation = GameObject.FindGameObjectWithTag("StartSpot").transform.rotation;
        Car.transform.localScale = GameObject.FindGameObjectWithTag("StartSpot").transform.localScale;

		// InitResetter is called here, before the DelayedReset(0.1f) further down.
		Car.GetComponent<UnityStandardAssets.Utility.ObjectResetter>().InitResetter();
		Car.GetComponent<UnityStandardAssets.Vehicles.Car.CarUserControl>().enabled = true;
		Car.GetComponent<CollisionDetect>().enabled = true;
		Car.GetComponent<CollisionDetect>().gameover = false;
		Car.GetComponent<CollisionDetect>().gc = this;
		Car.GetComponent<CollisionDetect>().lives = 3;
		Car.GetComponent<MotorGUI>().enabled = true;
		Car.GetComponent<MotorGUI>().gc = this;
		Car.GetComponent<MotorGUI>().gameover = false;
		Car.GetComponent<UnityStandardAssets.Vehicles.Car.CarController>().enabled = true;
        Car.GetComponent<UnityStandardAssets.Vehicles.Car.CarAudio>().enabled = true;
        // The Timer child is optional and is reactivated only if the car has one.
        if(Car.transform.FindChild("Timer") != null)
        {
            Car.transform.FindChild("Timer").gameObject.SetActive(true);
        }


		PlayerPrefs.SetInt("resetGame",1);
		Object.FindObjectOfType<UnityStandardAssets.Cameras.AutoCam>().SetTarget(Car.transform);
		Object.FindObjectOfType<UnityStandardAssets.Cameras.AutoCam>().transform.parent.GetChild(1).GetComponent<UnityStandardAssets.Cameras.FreeLookCam>().SetTarget(Car.transform);
		Car.GetComponent<UnityStandardAssets.Utility.ObjectResetter>().DelayedReset(0.1f);
		
		
		CarControls.SetActive(true);

        path1.SetActive(true);
        path2.SetActive(true);
        path3.SetActive(true);
        AIcar1.SetActive(true);
        AIcar2.SetActive(true);
        AIcar3.SetActive(true);


        // MotorCamera and carscript both point at the same CarController. The in-play score label
        // reads carscript.
        CarControls.GetComponent<MotorCamera>().car = Car.GetComponent<UnityStandardAssets.Vehicles.Car.CarController>();
		carscript = Car.GetComponent<UnityStandardAssets.Vehicles.Car.CarController>();
		GameState = "Play";
		// The score is zeroed last, after every component has been re-enabled.
		Car.GetComponent<UnityStandardAssets.Vehicles.Car.CarController>().score = 0;
	}
	
	public void GameOver()
	{
		// The crash sound plays on every call, even after the round has ended, because the state
		// guard sits in Timeover.
		CrashSound.Play ();
		Timeover ();
	}

    public void Timeover()
    {
        // GameState becomes "GameOver" below, so the score is recorded only once per round,
        // however many times GameOver or Timeover is called.
        if (GameState != "Play")
        {
            return;
        }


        score = Mathf.RoundToInt(Car.GetComponent<UnityStandardAssets.Vehicles.Car.CarController>().score);
        // The score is saved as the new high score when no high score exists or the saved one is
        // lower. A tie keeps the saved value.
        if ((PlayerPrefs.HasKey("HighScore") && PlayerPrefs.GetInt("HighScore") < score) || !PlayerPrefs.HasKey("HighScore"))
        { PlayerPrefs.SetInt("HighScore", score); highscore = score; }
        else
        {
            highscore = PlayerPrefs.GetInt("HighScore");
        }

        // Coins earned are the score divided by ten and rounded. For example, 137 gives 13.7,
        // which rounds to 14. Mathf.RoundToInt rounds halves to even, so 25 gives 2.5, which
        // becomes 2.
        PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + Mathf.RoundToInt(score / 10f));
        // Writes the high score and coins to disk now rather than waiting for the application to
        // quit.
        PlayerPrefs.Save();

        CarControls.SetActive(false);
        GameState = "GameOver";
        // Random.Range with int bounds excludes the upper bound, so this draws 0 or 1 and an ad
        // follows about half of the free version's game overs.
        if (!PaidVersion && Random.Range(0, 2) == 0) 
        {
           AdsControl.Instance.showAds();
            
        }
        // The paid flag chooses the leaderboard ID. The result goes to Reportscorecallback, which
        // only logs it.
        if (!PaidVersion)
        {
            Social.ReportScore(score, "com.mellatra.CustomHighwayFree.highscore", Reportscorecallback);
        }
        else
        {
            Social.ReportScore(score, "com.mellatra.CustomHighwayPaid.highscore", Reportscorecallback);
        }

    }

    void Reportscorecallback( bool success)
	{
		if(success)
		{
			Debug.Log("report score successfully");
		}
		else
		{
			Debug.Log("report score not successful");
		}
	}

	
}
