/*
 * xUnit tests that drive the game through the engine's own loop. The constructor turns replay off,
 * gives PlayerPrefs a fresh temp folder and starts level 0. Each test then sets input axes or
 * presses buttons and moves simulated time forward with Run. It finds tagged objects and checks
 * their positions, scores, Nazi lists and GUI text. The tests share static state such as
 * Logic.replay, Input, Time and PlayerPrefs.folder, so the assembly runs them one at a time.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays level 0 as the start builds it, one job of the game a test.
/// </summary>
public class GameTests {
	public GameTests() {
		Logic.replay = false;
		// A unique folder per test keeps high scores saved by one test out of the next.
		PlayerPrefs.folder = Path.Combine(Path.GetTempPath(), "prefs" + System.Guid.NewGuid());
		Engine.Start(Level.Build);
	}

	static void Run(float seconds) {
		// The end is pulled back by .01 so float rounding in Time.time cannot add one extra step;
		// Run(1) from 0 steps until Time.time reaches .99.
		for (float end = Time.time + seconds - .01f; Time.time < end;) Engine.Step();
	}

	static void Press(string button) {
		Input.PressButton(button);
		// Stepping once lets the pressed button be read within that frame.
		Engine.Step();
	}

	static T Find<T>(string tag) where T : class => GameObject.FindWithTag(tag).GetComponent<T>();
	static Logic Logic => Find<Logic>("Logic");
	static Transform Player1 => GameObject.FindWithTag("Player1").transform;

	static Nazi Spawn(Vector3 at, bool grey = false) {
		// The clone comes from LevelGen's own prefab, so it behaves like a wave Nazi; SetB makes
		// it a grey one whose isB is then true.
		Nazi nazi = (Nazi)Object.Instantiate(Find<LevelGen>("Logic").naziPrefab, at, Quaternion.identity);
		if (grey) nazi.SetB();
		return nazi;
	}

	/// <summary>
	/// LevelGen starts with nothing to fill, then stops; the test spawns its own Nazis.
	/// </summary>
	static void NoWaves() {
		Find<LevelGen>("Logic").numEnemies = 0;
		// The single step lets LevelGen run with zero enemies before it is disabled, so no wave is
		// spawned afterwards.
		Engine.Step();
		Find<LevelGen>("Logic").enabled = false;
	}

	/// <summary>
	/// Player1 runs into a heart of the EndHeart.
	/// </summary>
	static void ToHeart() {
		Player1.position = new Vector3(0, 1, 120);
		// The tenth of a second gives the move time to register the touch with the heart.
		Run(.1f);
	}

	[Fact]
	public void SticksMovePlayersInCameraSpaceLayingTrailsOfWhichFiveStay() {
		Input.SetAxis("Player1X", 1);
		NoWaves();
		Run(.95f);
		Control p1 = Player1.GetComponent<Control>();
		Assert.Equal(new Vector3(0, 1, 3), p1.transform.position);
		Assert.Equal(new Vector3(-1, 0, 0), p1.transform.Find("Arrow").forward);
		LineRenderer first = p1.lines.Peek();
		Assert.True(first.positions.Length > 2);
		Assert.Equal(Color.red, Find<Control>("Player2").lines.Peek().material.color);
		Input.SetAxis("Player2X", 1);
		Run(50);
		// After 50 seconds of drawing, only five trails stay in the queue, and the oldest has
		// turned grey and left the active lines.
		Assert.Equal(5, p1.lines.Count);
		Assert.Equal(Color.grey, first.material.color);
		Assert.DoesNotContain(first.GetComponent<LineMaster>(), Logic.activeLines);
	}

	[Fact]
	public void CrossedTrailsKillTheNazisInsideTheLoopButNotGreyOnes() {
		Input.SetAxis("Player1X", 1);
		Input.SetAxis("Player2X", -1);
		NoWaves();
		Run(1.95f);
		Input.SetAxis("Player1X", -1);
		Input.SetAxis("Player2X", 1);
		Run(.5f);
		// Only the Nazi at (0, 1, 6) is both inside the loop and not grey; the grey one inside and
		// the far one at z 20 must survive.
		Nazi inside = Spawn(new Vector3(0, 1, 6)), grey = Spawn(new Vector3(-2, 1, 6), true), outside = Spawn(new Vector3(0, 1, 20));
		Run(1.5f);
		Assert.Equal(new[] { grey, outside }, Logic.nazis);
		// One enclosed kill gives 500 points.
		Assert.Equal(500, Logic.score);
	}

	[Fact]
	public void ChainedKillsGiveBombsThatTheTriggerDetonates() {
		NoWaves();
		Press("Player1Trig");
		Assert.Null(GameObject.Find("Bomb"));
		// Twenty chained hits are enough to fill all three bomb slots of Ink1.
		for (int i = 0; i < 20; i++) Spawn(new Vector3(0, 1, -100)).Hit();
		Ink ink = Logic.transform.Find("Ink1").GetComponent<Ink>();
		Assert.All(new[] { "Bomb1", "Bomb2", "Bomb3" }, b => Assert.Same(ink.fullBomb, ink.transform.Find(b).guiTexture.texture));
		Nazi grey = Spawn(Player1.position + new Vector3(3, 0, 0), true);
		Press("Player1Trig");
		Run(1);
		Assert.DoesNotContain(grey, Logic.nazis);
		// The 20 hits and the grey Nazi killed by the bomb together make 10500; detonating empties
		// Bomb3 first.
		Assert.Equal(10500, Logic.score);
		Assert.Same(ink.emptyBomb, ink.transform.Find("Bomb3").guiTexture.texture);
	}

	[Fact]
	public void ABulletThatHitsAPlayerCostsScoreAndChainAndOthersExpire() {
		NoWaves();
		Spawn(new Vector3(0, 1, -100)).Hit();
		GUITexture charge = Logic.transform.Find("Ink1").Find("Charge").guiTexture;
		// One kill raises the charge bar to 20 pixels.
		Assert.Equal(20, charge.pixelInset.height);
		Bullet prefab = Find<LevelGen>("Logic").naziPrefab.bulletPrefab;
		Object.Instantiate(prefab, Player1.position - new Vector3(0, 0, 3), Quaternion.identity);
		Run(1);
		// The bullet takes the 500 from the one kill down to 400 and empties the chain.
		Assert.Equal(400, Logic.score);
		Assert.Equal(0, charge.pixelInset.height);
		Assert.Null(GameObject.FindWithTag("Bullet"));
		Object.Instantiate(prefab, new Vector3(0, 1, -50), Quaternion.LookRotation(new Vector3(0, 0, -1)));
		// A bullet that hits nothing is still alive at 9.5 seconds and gone by 10.1.
		Run(9.5f);
		Assert.NotNull(GameObject.FindWithTag("Bullet"));
		Run(.6f);
		Assert.Null(GameObject.FindWithTag("Bullet"));
	}

	[Fact]
	public void WavesFillUpNazisThenGreyOnesAndAWingAndAreRecorded() {
		Find<LevelGen>("Logic").isRecording = true;
		Run(15);
		Assert.Equal(10, Logic.nazis.Count(n => !n.isB));
		Run(2.2f);
		Assert.Equal(8, Logic.nazis.Count(n => n.isB));
		Run(3);
		Assert.Equal(23, Logic.nazis.Count);
		StringWriter log = new StringWriter();
		// Engine.Quit writes the recorded waves to the console, so output is caught in a
		// StringWriter and then restored to an auto-flushing stdout.
		System.Console.SetOut(log);
		Engine.Quit();
		System.Console.SetOut(new StreamWriter(System.Console.OpenStandardOutput()) { AutoFlush = true });
		string[] lines = log.ToString().Split('\n');
		// Each recorded line names a spawn kind; the counts 10, 8 and 1 match the normal, grey and
		// wing spawns checked above.
		Assert.Equal(new[] { 10, 8, 1 }, new[] { "a", "b", "w" }.Select(t => lines.Count(l => l == t)));
	}

	[Fact]
	public void CameraScrollsWithThePlayersDrawsTheChainAndPlacesTheWalls() {
		NoWaves();
		Run(.95f);
		Transform cam = Camera.main.transform;
		Assert.Equal(new Vector3(0, 50, 3), cam.position);
		Assert.Equal(new Vector3(-5, 1, 3), Player1.position);
		Assert.Equal(5, cam.GetComponent<LineRenderer>().positions[1].x);
		Assert.Equal(new Vector3(-80 / 3f, 50, 0), GameObject.Find("L").transform.position);
		Assert.Equal(new Vector3(0, 50, 20), GameObject.Find("U").transform.position);
	}

	[Fact]
	public void APlayerAtTheHeartAfter20SecondsEndsTheGame() {
		Run(20);
		// Reloading after 20 seconds restarts the level clock, so the heart check that follows
		// depends on time since reload.
		Application.LoadLevel(0);
		Engine.Step();
		NoWaves();
		AudioSource clap = GameObject.Find("EndHeart").GetComponent<AudioSource>();
		Run(12);
		// At about 12 seconds after reload the heart does not end the game yet; at about 21 it
		// does.
		ToHeart();
		Assert.False(GameObject.Find("Ending").GetComponent<Camera>().enabled);
		Player1.position = Vector3.zero;
		Run(9);
		ToHeart();
		Assert.True(GameObject.Find("Ending").GetComponent<Camera>().enabled);
		Assert.NotNull(clap.played);
		Assert.False(Player1.GetComponent<Control>().enabled);
		Assert.Equal(3, Player1.GetComponent<Control>().lines.Peek().startWidth);
		Assert.Equal("Compatibility: 0 pts! You two are both terrible. A perfect match.", GameObject.Find("Score").guiText.text);
	}

	[Fact]
	public void AHighScoreTakesBothPlayersInitialsAndIsSavedThenLevelRestarts() {
		NoWaves();
		Run(20);
		Logic.score = 3000;
		ToHeart();
		Assert.EndsWith("Don't have sex during prime-numbered months.", GameObject.Find("Score").guiText.text);
		// One step with Y held moves each player's first letter, up to B for Player1 and down to Z
		// for Player2.
		Input.SetAxis("Player1Y", 1);
		Input.SetAxis("Player2Y", -1);
		Engine.Step();
		Input.SetAxis("Player1Y", 0);
		Input.SetAxis("Player2Y", 0);
		// Four trigger presses per player confirm all four letters.
		for (int i = 0; i < 4; i++) {
			Press("Player1Trig");
			Press("Player2Trig");
		}
		Run(.5f);
		string[] table = PlayerPrefs.GetString("HighScore", "").Split('\n');
		Assert.Equal(new[] { "BAAA & ZAAA", "3000", "JACK & JILL", "BERT & ERNI", "" }, new[] { 10, 11, 12, 18, 20 }.Select(i => table[i]));
		Assert.StartsWith("BAAA & ZAAA\n3000", GameObject.Find("Scores2").guiText.text);
		Run(10);
		Assert.False(GameObject.Find("Ending").GetComponent<Camera>().enabled);
		Assert.Equal(0, Logic.score);
	}

	[Fact]
	public void ReplayPlaysTheLogsShowsTheTableAndStartsAgainAtTheirEnd() {
		// Replay is set before the restart and cleared in finally so later tests start normally.
		Logic.replay = true;
		try {
			Engine.Start(Level.Build);
			Run(3.5f);
			Assert.Equal(500, Logic.score);
			Assert.Single(Logic.nazis, n => n.isB);
			Assert.StartsWith("Meet Hans", GameObject.Find("Tutorial").guiText.text);
			Assert.StartsWith("HANS & FRTZ\n20000", GameObject.Find("Scores1").guiText.text);
			Run(.6f);
			// When the replayed logs end, the level loads again and the score is reset.
			Assert.True(Time.timeSinceLevelLoad < .5f);
			Assert.Equal(0, Logic.score);
		} finally {
			Logic.replay = false;
		}
	}

	[Fact]
	public void PublicCallsThatNothingCallsStillWork() {
		Run(.05f);
		new GameObject("Door").AddComponent<Door>().Open();
		Engine.Step();
		Assert.Null(GameObject.Find("Door"));
		Camera.main.GetComponent<CameraFollow>().Rotate(90);
		Assert.NotEqual(Vector3.forward, Camera.main.transform.TransformDirection(0, 1, 0));
		Initials initials = GameObject.Find("Ending").GetComponent<EndingGUI>().p1inits;
		initials.SetPlayer2();
		Assert.True(initials.isPlayer2);
	}
}
