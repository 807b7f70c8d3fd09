/*
 * Controls the player's body. It stays kinematic while standing, becomes a gravity body with
 * upward speed on Jump, and when it lands on a Platform that CheckPos accepts it is parented to
 * that platform and frozen again. Either inMenu or a dead run blocks both jumping and landing.
 * Begin, Explode and ResetPlayer start, end and restart a run, and the trail is an instance of a
 * prefab parented to the character.
 */
using UnityEngine;

public class Character : MonoBehaviour {

	/// <summary>
	/// Set in Awake, so it refers to the last Character that woke.
	/// </summary>
	public static Character PrimaryPlayer;

	public PlayerSkin skinType;
	public string skinName;
	public float shipVertsion = 1;
	public SkinPreview skinPreview;

	public Transform _transform;
	public Rigidbody _rigidBody;
	public CharState _state = CharState.Standing;
	public bool inMenu = true;

	public GameObject visuals;
	public ParticleSystem explosion;
	public PlayerTrail trail;
	public float jumpSpeed = 6.5f;

	void Awake() {
		PrimaryPlayer = this;
		_transform = transform;
		_rigidBody = GetComponent<Rigidbody>();
		_rigidBody.useGravity = false;
		_rigidBody.isKinematic = true;
	}

	void Start() {
		LoadTrail(false);
	}

	public bool Jump(int jumpCount) {
		if (inMenu || PlatformController.inst.isDead)
			return false;

		// A count of 0 is a first jump; any other count is a double jump with particles. In the
		// tutorial the message is shown after the first jump and hidden after the second.
		if (jumpCount == 0) {
			_state = CharState.Jumping;
		} else {
			_state = CharState.DblJumping;
			PlatformController.inst.PlayDblJumpParticles(_transform.position);
		}

		if (PlatformController.inst.isTutorial)
			Panel_Score.inst.ShowDblJumpMessage(jumpCount == 0);

		// Moved under the level root so it no longer moves with the platform it left.
		_transform.SetParent(PlatformController.inst.rootTransform);
		_rigidBody.isKinematic = false;
		_rigidBody.useGravity = true;
		_rigidBody.velocity = new Vector3(0, jumpSpeed, 0);

		SM.inst.PlaySFX(SFXType.PLAYER_JUMP);
		return true;
	}

	void OnCollisionEnter(Collision c) {
		if (inMenu || PlatformController.inst.isDead || c.collider.GetComponent<Platform>() == null)
			return;

		// Contacts that CheckPos rejects leave the state and physics unchanged. jumpIndex is read
		// before the state resets, giving 1 after a double jump.
		if (PlatformController.inst.CheckPos(c.contacts[0].point, c.collider)) {
			int jumpIndex = _state == CharState.DblJumping ? 1 : 0;
			_state = CharState.Standing;
			_rigidBody.velocity = Vector3.zero;
			_rigidBody.useGravity = false;
			_rigidBody.isKinematic = true;
			_transform.SetParent(c.collider.transform);
			Platform.current.ShowDust(_transform.localPosition.x, jumpIndex);
		}
	}

	public bool IsPlayerGoinUp() {
		// True only while airborne and rising; at the top of the arc, where the speed is zero, it
		// is false.
		return _state != CharState.Standing && _rigidBody.velocity.y > 0;
	}

	public void Begin() {
		inMenu = false;
		if (GM.inst.currentSaveData.shuffleTrail)
			LoadTrail(true);
		else
			ShowTrails(true);
	}

	public void Explode() {
		visuals.SetActive(false);
		explosion.Play();
		_rigidBody.velocity = Vector3.zero;
		_rigidBody.useGravity = false;
		_rigidBody.isKinematic = true;
		if (trail != null)
			trail.OnPlayerDied();
	}

	public void ResetPlayer() {
		// Puts the player back 0.5 units above the base platform, frozen and back in the menu. The
		// first reset also ends the tutorial.
		_transform.SetParent(PlatformController.inst.basePlatform);
		_transform.localPosition = new Vector3(0, 0.5f, 0);
		_state = CharState.Standing;
		_rigidBody.velocity = Vector3.zero;
		_rigidBody.useGravity = false;
		_rigidBody.isKinematic = true;
		visuals.SetActive(true);
		inMenu = true;
		if (trail != null)
			trail.OnPlayerRespawned();

		if (PlatformController.inst.isTutorial) {
			PlatformController.inst.isTutorial = false;
			Panel_Score.inst.ShowDblJumpMessage(false);
		}
	}

	public void LoadTrail(bool show) {
		// The old trail is removed before the new one is made. A null prefab leaves trail null,
		// and ShowTrails then does nothing.
		if (trail != null)
			Destroy(trail.gameObject);

		var save = GM.inst.currentSaveData;
		PlayerTrail prefab = save.shuffleTrail
			? TM.inst.GetTrail_Random()
			: TM.inst.GetTrail_Customise(save.CurrentPlayerTrail);

		trail = prefab != null ? Instantiate(prefab, _transform) : null;
		ShowTrails(show);
	}

	public void ShowTrails(bool show) {
		if (trail != null)
			trail.ToggleLineRenderer(show);
	}
}
