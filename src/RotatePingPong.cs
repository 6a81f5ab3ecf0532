/*
 * Swings local Y between its starting angle ± Rotation (90 with 20 gives 70 to 110) at Speed
 * degrees per second, zeroing X and Z.
 */
using UnityEngine;

public class RotatePingPong : MonoBehaviour
{
    public float Rotation = 20;
    public float Speed = 5;
    private float _startAngle;
    private float _endAngle;

    void Start()
    {
        var euler = transform.localEulerAngles;
        _startAngle = euler.y - Rotation;
        _endAngle = euler.y + Rotation;
    }

    void Update()
    {
        var y = Mathf.PingPong(Time.time * Speed, _endAngle - _startAngle) + _startAngle;
        transform.localEulerAngles = new Vector3(0, y, 0);

    }
}
