/*
 * Spins the object about its Y axis at _rotateSpeed degrees per second while _beRotate is set.
 */
using UnityEngine;

public class ItemAutoRotate : MonoBehaviour {

    public bool _beRotate = false;
    public float _rotateSpeed = 120f;
    private Vector3 _currentR = new Vector3();

    void Awake()
    {
        _currentR.y = transform.eulerAngles.y;
    }

    // Update is called once per frame
    void Update () {
        if (_beRotate)
        {
            // The current angles are re-read each frame, so rotations set elsewhere are kept. %
            // 360 wraps the angle, so 350 + 20 = 370 becomes 10.
            _currentR.y = transform.eulerAngles.y;
            _currentR.y += _rotateSpeed * Time.deltaTime;
            _currentR.y = _currentR.y % 360;
            _currentR.x = transform.eulerAngles.x;
            _currentR.z = transform.eulerAngles.z;
            transform.eulerAngles = _currentR;
        }
	}
}
