/*
 * Drives the example scene through the host's typed commands, as a player or the game's events
 * would, and checks the bullet-cam shot and the player's input control. Each test gets a new host.
 * The properties below look up the bullet, its body, the player's input and the enemy's hit points
 * by object name on every read, so they always see the scene's current components. Fire is the
 * order the shot needs: activate the bullet, give it the enemy as its target, then report the
 * firing animation as complete. Run advances fixed sixtieth-of-a-second frames, which the
 * slow-motion checks count on.
 */
using UnityEngine;
using Xunit;

/// <summary>The bullet-cam shot and the player's input in the example's scene, as the host runs them.</summary>
public class GameplayTests : EngineTest
{
	readonly Host host;

	public GameplayTests()
	{
		host = new Host();
	}

	Bullet Bullet => host.scene["Bullet"].GetComponent<Bullet>();

	Rigidbody Body => host.scene["Bullet"].GetComponent<Rigidbody>();

	InputControl Input => host.scene["Player"].GetComponent<InputControl>();

	float Hp => host.scene["Enemy"].GetComponent<DamageManager>().hitPoints;

	void Fire()
	{
		host.Run("Bullet SetActive true");
		host.Run("Bullet setTargetObject Enemy");
		host.Run("Bullet OnAnimationCompleteEvent 1");
	}

	/// <summary>
	/// The level index picks the speed from a table. Level 17 gives only 40. Every level starts the
	/// shot at time scale 0.3.
	/// </summary>
	[Theory]
	[InlineData(0, 600f)]
	[InlineData(3, 750f)]
	[InlineData(12, 850f)]
	[InlineData(13, 900f)]
	[InlineData(15, 1300f)]
	[InlineData(17, 40f)]
	public void TheLevelChoosesTheBulletSpeedAndTheShotStartsInSlowMotion(int level, float speed)
	{
		SessionManager.currentLevel = level;
		host.Run("Bullet SetActive true");
		Assert.Equal(speed, Bullet.bulletSpeed);
		Assert.Equal(0.3f, Time.timeScale);
	}

	[Fact]
	public void TheBulletFliesAtTheTargetAndSlowsWhereTheCameraLeavesIt()
	{
		Fire();
		host.Run("wait 0.1");
		Assert.True(host.scene["Bullet"].GetComponent<BoxCollider>().enabled);
		Assert.Equal(0f, Body.velocity.x);
		// The velocity is per frame. At level 0's speed of 600, the bullet moves along z at 600 ×
		// 6.25 × the frame time, with no sideways part.
		Assert.Equal(600f * 6.25f * Time.deltaTime, Body.velocity.z, 3);
		Assert.NotNull(host.scene["BulletCamera"].transform.parent);

		// Moving the bullet to z 26 makes the camera unparent, and from then on the factor drops
		// from 6.25 to 2.
		host.scene["Bullet"].transform.position = new Vector3(0f, 0f, 26f);
		host.Run("wait 0.1");
		Assert.Null(host.scene["BulletCamera"].transform.parent);
		Assert.Equal(600f * 2f * Time.deltaTime, Body.velocity.z, 3);
	}

	[Fact]
	public void AHitDamagesTheTargetOnceAndTheSlowMotionEndsAfterOneAndAHalfRealSeconds()
	{
		Fire();
		// Two trigger entries against the enemy leave its hit points at 60, make the body
		// kinematic and hide the mesh.
		host.Run("Bullet OnTriggerEnter Enemy");
		host.Run("Bullet OnTriggerEnter Enemy");
		Assert.Equal(60f, Hp);
		Assert.True(Body.isKinematic);
		Assert.False(host.scene["BulletMesh"].activeSelf);
		// The three runs add up to 1.5 seconds of frames. Time scale is still 0.01 at 0.35 and at
		// 1.35 seconds, and is back to 1 at 1.5 seconds.
		Run(0.35f);
		Assert.Equal(0.01f, Time.timeScale);
		Run(1f);
		Assert.Equal(0.01f, Time.timeScale);
		Run(0.15f);
		Assert.Equal(1f, Time.timeScale);
		// Destroying the spent bullet afterwards must not change the enemy's hit points again.
		UnityEngine.Object.Destroy(host.scene["Bullet"]);
		Assert.Equal(60f, Hp);
	}

	[Fact]
	public void AMissDestroysTheBulletDamagesTheTargetAndEndsTheSlowMotion()
	{
		Fire();
		// Striking anything other than the target destroys the bullet, so the object tests false.
		// It still takes the enemy to 60 and restores time scale 1 at once.
		host.Run("Bullet OnTriggerEnter Wall");
		Assert.False(host.scene["Bullet"]);
		Assert.Equal(60f, Hp);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void TouchButtonsMoveSprintAndFireOrStrikeWithoutAmmo()
	{
		// Opposite buttons cancel each other. Left then right gives a moveX of 0, and forward then
		// back gives a moveY of 0.
		host.Run("Player moveLeft Down");
		host.Run("Player moveForward Down");
		Assert.Equal(-1f, Input.moveX);
		Assert.Equal(1f, Input.moveY);
		host.Run("Player moveRight Down");
		host.Run("Player moveBackWards Down");
		Assert.Equal(0f, Input.moveX);
		Assert.Equal(0f, Input.moveY);

		host.Run("Player sprintState Up");
		Assert.False(Input.sprintHold || Input.forwardHold);
		host.Run("Player sprintState Down");
		Assert.True(Input.sprintHold && Input.forwardHold);

		host.Run("Player fireWeapon Down");
		Assert.True(Input.fireHold);
		// Setting restarting clears a held fire. With no ammo and no bullets left, a fire press
		// becomes a melee strike instead of a shot.
		host.Run("set Player restarting true");
		Assert.False(Input.fireHold);
		host.Run("set Player ammo 0");
		host.Run("set Player bulletsLeft 0");
		host.Run("Player fireWeapon Up");
		Assert.False(Input.fireWeapon_now);
		host.Run("Player fireWeapon Down");
		Assert.True(Input.meleePress);
		Assert.False(Input.fireWeapon_now);
	}

	[Fact]
	public void TheStickMovesPastItsThresholdsAndSprintsPastEightTenths()
	{
		// Worked thresholds: a horizontal value of -0.15 is too small to hold left, but 0.25 holds
		// right. A vertical value of 0.5 holds forward without sprint, 0.9 adds sprint, and -0.5
		// holds back and drops both.
		host.Run("set Player usingJoyStick true");
		host.Run("set Joystick horizontalJoyStick_Movement -0.15");
		host.Run("set Joystick verticalJoyStick_Movement 0.5");
		Assert.False(Input.leftHold || Input.sprintHold);
		Assert.True(Input.forwardHold);

		host.Run("set Joystick horizontalJoyStick_Movement 0.25");
		host.Run("set Joystick verticalJoyStick_Movement 0.9");
		Assert.True(Input.rightHold && Input.sprintHold && Input.forwardHold);

		host.Run("set Joystick verticalJoyStick_Movement -0.5");
		Assert.True(Input.backHold);
		Assert.False(Input.forwardHold || Input.sprintHold);

		// Raising the stick releases both the back hold and the right hold.
		host.Run("set Joystick joystickUp true");
		Assert.False(Input.backHold || Input.rightHold);
	}

	[Fact]
	public void LookInputHasADeadZoneAndAccelerates()
	{
		// A look value of 0.2 falls inside the dead zone. A full -1 passes through unchanged, a
		// move of 0.625 comes out as 0.5, and a mouse look of 0.3 is not dead-zoned.
		host.Run("input Joystick Look X 0.2");
		Assert.Equal(0f, Input.lookX);
		host.Run("input Joystick Look X 0");
		host.Run("input Joystick Look Y -1");
		host.Run("input Joystick Move X 0.625");
		Assert.Equal(0f, Input.lookX);
		Assert.Equal(-1f, Input.lookY, 4);
		Assert.Equal(0.5f, Input.moveX, 4);
		host.Run("input Mouse X 0.3");
		Assert.Equal(0.3f, Input.lookX, 4);
	}

	[Fact]
	public void TheStanceCyclesThroughProneUnlessTheCameraToggleIsHeld()
	{
		// The stance goes crouch, then prone, then stand. Returning to stand also holds jump,
		// which is released within half a second.
		host.Run("Player changePlayer_State");
		Assert.True(Input.crouchHold);
		host.Run("Player changePlayer_State");
		Assert.True(Input.proneHold);
		Assert.False(Input.crouchHold);
		host.Run("Player changePlayer_State");
		Assert.False(Input.proneHold || Input.crouchHold);
		Assert.Equal(0, Input.playerState);
		Assert.True(Input.jumpHold);
		Run(0.5f);
		Assert.False(Input.jumpHold);

		// With toggleCameraHold set, two presses leave the player standing in state 0.
		host.Run("set Player toggleCameraHold true");
		host.Run("Player changePlayer_State");
		host.Run("Player changePlayer_State");
		Assert.False(Input.crouchHold || Input.proneHold);
		Assert.Equal(0, Input.playerState);
	}

	[Fact]
	public void WeaponsWrapPastTheLimitAndZoomSetsTheRotationSpeedAndSlider()
	{
		bool? slider = null;
		InputControl.SetZoomSlider showSlider = value => slider = value;
		InputControl.OnSetZoomSlider += showSlider;
		Examples.Scenes.TouchpadCamera.RotateCamera camera = host.scene["PlayerCamera"].GetComponent<Examples.Scenes.TouchpadCamera.RotateCamera>();
		// At weapon 0, zoom sets rotation speed 2 and raises no slider event. Changing to weapon 1
		// drops the zoom and sets 5. Zooming there sets 0.8 and turns the slider on, and the next
		// zoom turns it off.
		host.Run("Player zoomWeapon");
		Assert.Equal(2f, camera.RotationSpeed);
		Assert.Null(slider);
		host.Run("Player changeWeapon");
		Assert.True(Input.selectWeap1Press && !Input.zoomWeapon_now);
		Assert.Equal(5f, camera.RotationSpeed);
		host.Run("Player zoomWeapon");
		Assert.Equal(0.8f, camera.RotationSpeed);
		Assert.True(slider);
		host.Run("Player zoomWeapon");
		Assert.False(slider);
		InputControl.OnSetZoomSlider -= showSlider;

		// Four more changes go to 2, 3 and 4, then wrap to 0.
		for (int i = 0; i < 4; i++) host.Run("Player changeWeapon");
		Assert.Equal(0, Input.currentWeapon);
		Assert.True(Input.selectWeap0Press && !Input.selectWeap4Press);
	}

	[Fact]
	public void ReloadLastsOneSecondAndTheGrenadeReselectsTheWeaponFourSecondsLater()
	{
		// Reload and grenade both clear after one second. The weapon-0 select returns between 3.9
		// and 4.1 seconds.
		host.Run("Player reloadGun");
		host.Run("Player throwGernade");
		Assert.True(Input.reloadPress && Input.grenadeHold);
		Assert.False(Input.selectWeap0Press);
		Run(1f);
		Assert.False(Input.reloadPress || Input.grenadeHold);
		Run(2.9f);
		Assert.False(Input.selectWeap0Press);
		Run(0.2f);
		Assert.True(Input.selectWeap0Press);
	}
}
