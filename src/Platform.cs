/*
 * Sets up one platform and slides it left and right. Setup picks its width, visual, speed and
 * start offset from the controller's current height, then activates it. Process then moves it and
 * resizes its collider, using the widths Setup cached, so Setup must run first. The static current
 * marks the one platform that gets the extra speed multiplier and tighter turn-around bounds.
 */
using UnityEngine;

public class Platform : MonoBehaviour {

  public Transform _transform;
  public Transform _shake;
  public Rigidbody _rigidbody;
  public BoxCollider _collider;
  public GameObject[] platformVisuals;
  public ParticleSystem[] groundDust;
  public Transform groundDustTransform;
  public static Platform current = null;
  public bool isLeft;

  public int index;

  public float speed = 3f;
  /// <summary>
  /// The current platform also scales by CurrentPlatformSpeed, and every platform scales by
  /// globalPlatformSpeed.
  /// </summary>
  float _speed {
    get {
      return (current == this ? speed * PlatformController.inst.CurrentPlatformSpeed : speed) * PlatformController.inst.globalPlatformSpeed;
    }
  }

  private float cachedWidth;
  private float cachedColliderWidth;
  float edges = 10f;

  public void Setup(bool left) {
    isLeft = left;

    // The integer Range excludes its maximum, so this gives 1, 2 or 3, which is also the visual
    // index plus one.
    float randomWidth = Mathf.Round(UnityEngine.Random.Range(1, 4));

    // Smaller platforms as the game gets harder and 3width is too easy.
    if (PlatformController.inst.currentHeight < -1f && randomWidth == 1) {
      randomWidth++;
    } else if (PlatformController.inst.currentHeight > 40f && randomWidth >= 3 && UnityEngine.Random.Range(0, 10) > 6) {
      randomWidth = 1;
    }
    
    // Don't make platforms too small
    _collider.size = new Vector3(randomWidth + 0.1f, 1, 1);

    // Show chosen visual
    for (int i = 0; i < platformVisuals.Length; i++) {
      platformVisuals[i].SetActive(i == randomWidth - 1);
    }

    // Setup platform speed
    if (PlatformController.inst.currentHeight < 5) speed = 3f + UnityEngine.Random.Range(-0.2f, 0.3f);
    else if (PlatformController.inst.currentHeight < 10) speed = 3f + UnityEngine.Random.Range(-0.6f, 0.8f);
    else if (PlatformController.inst.currentHeight < 25) speed = 3f + UnityEngine.Random.Range(-0.8f, 1.2f);
    else speed = 3f + UnityEngine.Random.Range(-1.0f, 1.5f);

    // Cap platform speed/size way down if initial
    if (_transform.position.y < 0)
      speed *= 0.85f;

    // Narrow platforms start nearer the middle on the side they move toward, and their speed is
    // capped, with a higher cap at greater heights.
    if (randomWidth == 1) {
      
      _transform.position += new Vector3(isLeft ? 1.5f : -1.5f, 0, 0);

      if (PlatformController.inst.currentHeight < 25) speed = Mathf.Clamp(speed, -3.5f, 3.5f);
      else if (PlatformController.inst.currentHeight < 50) speed = Mathf.Clamp(speed, -3.9f, 3.9f);
      else speed = Mathf.Clamp(speed, -4.2f, 4.2f);

    } else if (randomWidth == 2) {

      _transform.position += new Vector3(isLeft ? 1f : -1f, 0, 0);
    
    }
    
    cachedWidth = randomWidth;
    cachedColliderWidth = _collider.size.x;

    gameObject.SetActive(true);
  }

  public void Process() {

    // The current platform turns back within bounds that tighten as its width grows; other
    // platforms travel out to 10 either side.
    if(current == this) {
      if (cachedWidth < 3)
        edges = 4f;
      else if (cachedWidth == 3)
        edges = 3;
      else
        edges = 2;
    } else {
      edges = 10f;
    }

    // Move platform horizontally
    if (isLeft) {
      // isLeft means the platform travels right. Passing the bound flips the direction for the
      // next call.
      _transform.Translate(Vector3.right * Time.deltaTime * _speed);
      if (_transform.position.x > edges) {
        isLeft = !isLeft;
      }
    }
    else {
      _transform.Translate(-Vector3.right * Time.deltaTime * _speed);
      if (_transform.position.x < -edges) {
        isLeft = !isLeft;
      }
    }

    // Since the cached size already includes 0.1, a width-2 platform is 2.2 wide while the player
    // is not going up and 2.0 wide while rising.
    if (!Character.PrimaryPlayer.IsPlayerGoinUp()) {

      if (cachedColliderWidth < 1.3f) {
        _collider.size = new Vector3(cachedColliderWidth + .1f, 1, 1);
      } else {
        _collider.size = new Vector3(cachedColliderWidth + .1f, 1, 1);
      }
    } else {
      _collider.size = new Vector3(cachedColliderWidth - .1f, 1, 1);
    }
  }

  /// <summary>
  /// jumpIndex must be a valid index into groundDust.
  /// </summary>
  public void ShowDust(float posX, int jumpIndex) {
    groundDustTransform.localPosition = new Vector3(posX, 0.5f, 0);
    groundDust[jumpIndex].Play();
  }

  public void Complete() {
  }
}
