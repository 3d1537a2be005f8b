/*
 * Runs xUnit checks on the scene that Program.Build makes, driving it only through Program.Command
 * lines as typed input would, and reading results from Program.Drawn, the engine's scene list and
 * the scripts' public fields. xUnit makes a new instance for each test, so the constructor
 * rebuilds the scene each time; Build's Engine.Reset clears the static scene, contacts and quit
 * flag that all tests share. Until and Aim play extra frames, so any timing a test asserts counts
 * those frames too.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The jobs of shared/JOBS.md, each on the start's scene, driven by its typed commands.
public class GameTests {
	/// <summary>
	/// Crosshair colours as the stub's DrawTexture records them, through the Color record's
	/// ToString, so Sees can match them as text.
	/// </summary>
	static readonly string white = new Color(1, 1, 1, 0.25f).ToString(), green = new Color(0, 1, 0, 0.25f).ToString(), red = new Color(1, 0, 0, 0.25f).ToString();

	public GameTests() {
		// Keeps each command's Drawn printout and scene listings out of the test output.
		Console.SetOut(TextWriter.Null);
		Program.Build();
		// One frame so every component has had Start; MainMenu reads what this frame drew.
		Do("wait 1");
	}

	/// <summary>
	/// Asserts each line was readable, so a mistyped command fails the test instead of quietly
	/// playing no frame.
	/// </summary>
	static void Do(params string[] lines) {
		foreach (var line in lines)
			Assert.True(Program.Command(line));
	}

	static CameraController Cam => (CameraController)GameObject.Find("Main Camera").GetComponent("CameraController");
	static Houses Town => (Houses)GameObject.Find("HouseManager").GetComponent("Houses");
	/// <summary>
	/// Only objects still in the scene count, so a destroyed UFO drops out after the frame that
	/// removes it.
	/// </summary>
	static UFO[] Ufos => Engine.scene.Select(g => (UFO)g.GetComponent("UFO")).Where(u => u != null).ToArray();
	static int Count(string name) => Engine.scene.Count(g => g.name == name);
	static float Across(Vector3 v) => MathF.Sqrt(v.x * v.x + v.z * v.z);

	/// <summary>
	/// Checks done before each frame, so a condition already true plays none; fails once most
	/// frames have passed, so with most 100 it allows 100 frames.
	/// </summary>
	static void Until(Func<bool> done, int most = 60000) {
		for (int frames = 0; !done(); frames++) {
			Assert.True(frames < most);
			Do("wait 1");
		}
	}

	// Turns the view to the point with the mouse, then plays a frame so the view follows.
	static void Aim(Vector3 point) {
		var d = point - Cam.transform.position;
		// Yaw is measured in the x-z plane from +x toward +z, pitch from the horizontal; the 0.05
		// matches the turn per mouse unit in LookWrapsYawHoldsPitchAndWalkFollows, where mouse 40
		// takes 2 off the yaw.
		float yaw = MathF.Atan2(d.z, d.x), pitch = MathF.Atan2(d.y, Across(d));
		Do(FormattableString.Invariant($"mouse {(Cam.cameraHRot - yaw) / 0.05f} {(pitch - Cam.cameraVRot) / 0.05f}"), "wait 1");
	}

	// A UFO in range, high enough that no house stands between, and not about to turn.
	static bool InSight(UFO ufo) {
		var d = ufo.transform.position - Cam.transform.position;
		// Height above a quarter of the horizontal distance is about 14 degrees up; being over 15
		// units from its destination keeps a led shot valid.
		return Across(d) < 60 && d.y > 0.25f * Across(d) && (ufo.destination - ufo.transform.position).magnitude > 15;
	}

	/// <summary>
	/// Drawn removes repeats, so the crosshair colour is the last item, right after the camera
	/// position box.
	/// </summary>
	static void Sees(string label, string colour) => Assert.EndsWith(label + "[(0.00, 1.00, -70.00)] " + colour, Program.Drawn);

	[Fact]
	public void MainMenu() => Assert.Equal("[0 houses] [0 people] [Level: 0] [Game State: 0] <New Game> <Credits> <How to Play> <Quit>", Program.Drawn);

	[Fact]
	public void NewGame() {
		Do("click New Game", "wait 1");
		Assert.Equal((1, 1, 5, 1), (Cam.level, Cam.gameState, Ufos.Length, Count("aliengun")));
		Assert.StartsWith("[10 houses] [10 people] [Level: 1] [Game State: 1]", Program.Drawn);
		Assert.Contains("[(0.00, 1.00, -70.00)] Color", Program.Drawn);
	}

	[Fact]
	public void CreditsAndHowToPlay() {
		Do("click Credits", "wait 1");
		Assert.EndsWith("[Game State: 3] <OK>", Program.Drawn);
		Do("click OK", "click How to Play", "wait 1");
		Assert.EndsWith("[Game State: 4] <OK>", Program.Drawn);
		Do("escape");
		Assert.Equal(0, Cam.gameState);
	}

	[Fact]
	public void QuitByButtonOrEscape() {
		Do("click Quit");
		Assert.True(Application.quit);
		Program.Build();
		Do("wait 1", "escape");
		Assert.True(Application.quit);
	}

	[Fact]
	public void WalkOnlyInAGame() {
		Do("w 20");
		Assert.Equal(-70, Cam.transform.position.z);
		// Net 10 frames forward and 10 right at 0.05 a frame give the 0.5 and -69.5 below.
		Do("click New Game", "w 20", "d 20", "s 10", "a 10");
		Assert.Contains("[(0.50, 1.00, -69.50)]", Program.Drawn);
	}

	[Fact]
	public void LookWrapsYawHoldsPitchAndWalkFollows() {
		Do("click New Game", "left 10", "mouse 40 0");
		// 1.57 plus 0.2 for ten frames of left, minus 40 × 0.05 = 2, gives -0.23, which wraps up
		// by 6.283.
		Assert.Equal(1.57 + 0.2 - 2 + 6.283, Cam.cameraHRot, 3);
		Do("left 20", "right 5");
		// Another 0.3 lifts 6.053 to 6.353, above 6.283, so it wraps back down to 0.07.
		Assert.Equal(1.57 + 0.2 - 2 + 0.3, Cam.cameraHRot, 3);
		Do("up 100");
		Assert.Equal(1.57f, Cam.cameraVRot);
		Do("mouse 0 -100", "down");
		Assert.Equal(-1.57f, Cam.cameraVRot);
		var from = Cam.transform.position;
		Do("w");
		var step = Cam.transform.position - from;
		// The step is 0.05 along the yaw, and pitch, now -1.57, adds nothing to it.
		Assert.Equal(new Vector3(MathF.Cos(Cam.cameraHRot), 0, MathF.Sin(Cam.cameraHRot)).ToString(), (step * 20).ToString());
	}

	[Fact]
	public void ShotsFlyAlongTheViewUntilFarOrTouching() {
		Do("space");
		Assert.Equal(0, Count("EnergyBall"));
		// Pitching up by 20 × 0.05 = 1 sends the ball away from the houses, so only its range ends
		// it.
		Do("click New Game", "mouse 0 20", "wait 1", "Fire1");
		var ball = GameObject.Find("EnergyBall").transform;
		Assert.Equal(new Vector3(0, 0.5f, -70), ball.position);
		Do("wait 1");
		Assert.Equal(Cam.cameraForward.ToString(), (ball.position - new Vector3(0, 0.5f, -70)).ToString());
		// Together with the shot's frame this makes 100 frames with the ball alive; it is gone on
		// the next.
		Do("wait 99");
		Assert.Equal(1, Count("EnergyBall"));
		Do("wait 1");
		Assert.Equal(0, Count("EnergyBall"));
		// Standing houses have y 0; hidden ones sit at -10, as HouseCallsAndCounts asserts.
		var house = Town.houseList.Where(h => h.transform.position.y == 0).MinBy(h => (h.transform.position - Cam.transform.position).magnitude).transform.position;
		Aim(house);
		Do("space");
		// The frame limit is the distance to the house, so the ball must vanish by touching it,
		// not by its range.
		Until(() => Count("EnergyBall") == 0, (int)(house - Cam.transform.position).magnitude);
	}

	[Fact]
	public void UfoRaidsAHouseAndLeaves() {
		Do("click New Game", "wait 1");
		var ufo = Ufos.MaxBy(u => (u.destination - u.transform.position).magnitude);
		Assert.InRange(Across(ufo.transform.position), 59, 301);
		Until(() => Town.visible[ufo.randomHouse]);
		Town.removeHouse(ufo.randomHouse);
		Until(() => Town.visible[ufo.randomHouse], 100);
		int house = ufo.randomHouse;
		Assert.Equal(Town.houseList[house].transform.position.x, ufo.destination.x);
		// randomHouse is read every frame, as it can still change before UFOstate reaches -1.
		Until(() => {
			house = ufo.randomHouse;
			return ufo.UFOstate == -1;
		});
		Do("wait 1");
		Assert.Equal(-10, Town.houseList[house].transform.position.y);
		Assert.InRange(Town.numHouses, 0, 8);
		Assert.Equal(Town.numHouses, Town.numPeople);
		Vector3 last = default;
		Until(() => {
			last = ufo.transform.position;
			return !Engine.scene.Contains(ufo.gameObject);
		});
		// The last position before leaving the scene lies in the same 59 to 301 ring as the spawn.
		Assert.InRange(Across(last), 59, 301);
	}

	[Fact]
	public void UfosThatTouchPickNewDestinations() {
		Do("click New Game", "wait 1");
		var (a, b) = (Ufos[0], Ufos[1]);
		Until(() => Town.visible[a.randomHouse] && Town.visible[b.randomHouse]);
		var speeds = (a.speed, b.speed);
		// Stacking b on a forces an overlap, so the next frame sends OnCollisionEnter to both; a
		// changed speed shows each picked anew.
		b.transform.position = a.transform.position;
		Do("wait 1");
		Assert.NotEqual(speeds.Item1, a.speed);
		Assert.NotEqual(speeds.Item2, b.speed);
	}

	[Fact]
	public void ThreeHitsShootAUfoDown() {
		Do("click New Game");
		UFO ufo = null;
		// One ball a volley, at the most hit UFO in sight, led to where the UFO will be; a UFO
		// that turns meanwhile is missed and shot at again.
		for (int volleys = 0; ufo == null || Engine.scene.Contains(ufo.gameObject); volleys++) {
			Assert.True(volleys < 100);
			Until(() => (ufo = Ufos.Where(InSight).MinBy(u => u.hp)) != null);
			var velocity = (ufo.destination - ufo.transform.position).normalized * ufo.speed;
			var lead = ufo.transform.position;
			for (int i = 0; i < 5; i++)
				lead = ufo.transform.position + velocity * ((lead - Cam.transform.position).magnitude + 3);
			Aim(lead);
			Do("space");
			Until(() => Count("EnergyBall") == 0, 110);
			// After the ball is gone, the UFO should remain exactly when it still has hit points.
			Assert.Equal(ufo.hp > 0, Engine.scene.Contains(ufo.gameObject));
		}
	}

	[Fact]
	public void NextLevelAddsHousesAndUfosNotTheGun() {
		Do("click New Game");
		int houses = 0;
		// numHouses is recorded each frame of level 1, so it holds the count just before level 2
		// begins.
		Until(() => {
			if (Cam.level == 1)
				houses = Town.numHouses;
			return Cam.level == 2;
		});
		Do("wait 1");
		Assert.Equal((houses + 1, 10, 1, 1), (Town.numHouses, Ufos.Length, Count("aliengun"), Cam.gameState));
	}

	[Fact]
	public void CrosshairNamesWhatItPointsAt() {
		Do("click New Game", "wait 1");
		Aim(new Vector3(0, 1, -80));
		Sees("[Game State: 1] ", white);
		Aim(GameObject.Find("aliengun").transform.position);
		Sees("[Weapon] ", green);
		Aim(Town.houseList.First(h => h.transform.position.y == 0).transform.position);
		Sees("[House] ", green);
		UFO ufo = null;
		Until(() => (ufo = Ufos.FirstOrDefault(InSight)) != null);
		Aim(ufo.transform.position);
		Sees("[UFO] ", red);
	}

	[Fact]
	public void PauseMenu() {
		Do("click New Game", "escape", "wait 1");
		Assert.EndsWith("[Game State: 2] <Resume Game> <New Game> <Main Menu>", Program.Drawn);
		var held = Ufos[0].transform.position;
		Do("wait 500");
		Assert.Equal(held, Ufos[0].transform.position);
		Do("click Resume Game");
		Assert.Equal(1, Cam.gameState);
		// The first escape pauses, the second resumes.
		Do("escape", "escape");
		Assert.Equal(1, Cam.gameState);
		Assert.NotEqual(held, Ufos[0].transform.position);
		Do("escape", "click New Game", "wait 1");
		Assert.Equal((1, 1, 5, 10), (Cam.level, Cam.gameState, Ufos.Length, Town.numHouses));
		Do("escape", "click Main Menu");
		Assert.Equal(0, Cam.gameState);
	}

	[Fact]
	public void GunSpinsTwoDegreesAFrame() {
		Do("click New Game", "wait 45");
		var forward = GameObject.Find("aliengun").transform.rotation * new Vector3(0, 0, 1);
		// Forward (0, 0, 1) turned 90 degrees about x, 45 frames of 2, points to (0, -1, 0).
		Assert.Equal((0, -1, 0), (Math.Round(forward.x, 4), Math.Round(forward.y, 4), Math.Round(forward.z, 4)));
	}

	[Fact]
	public void HousesGetRandomColours() =>
		Assert.True(Town.houseList.Select(h => ((Renderer)h.GetComponent("Renderer")).material.color).Distinct().Count() > 50);

	[Fact]
	public void HouseCallsAndCounts() {
		Town.newHouse();
		Town.newHouse();
		Do("wait 1");
		Assert.StartsWith("[2 houses] [2 people]", Program.Drawn);
		int shown = Array.IndexOf(Town.visible, true);
		Town.removeHouse(shown);
		// Removing the same house twice counts once, leaving 1 of the 2.
		Town.removeHouse(shown);
		Assert.Equal(1, Town.numHouses);
		Town.removeHouse();
		Do("wait 1");
		Assert.StartsWith("[0 houses] [0 people]", Program.Drawn);
		Assert.Equal(-10, Town.houseList[shown].transform.position.y);
	}

	[Fact]
	public void UnreadableLinesAreSkipped() {
		// In order: empty, unknown word, wait without a count, a count that is not a number, mouse
		// without dy, an extra word, click without text.
		foreach (var line in new[] { "", "jump", "wait", "wait x", "mouse 1", "w 1 2", "click" })
			Assert.False(Program.Command(line));
		Assert.True(Program.Command("scene"));
	}
}
