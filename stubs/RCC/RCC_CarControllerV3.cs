// Stand-in for the Realistic Car Controller asset (RCC_CarControllerV3): plain and kinematic, no wheels or gears.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
    public Rigidbody rigid;
    public bool canControl = true;
    public bool AIController;

    public float gasInput, brakeInput, steerInput;
    // 1 forward, -1 reverse (the brake input then drives backwards).
    public int direction = 1;
    public bool changingGear;
    public bool driftingNow;

    public float engineTorque = 1500f, brakeTorque = 2000f, maxspeed = 220f, maxEngineRPM = 7000f;
    public float initialEngineTorque, initialBrakeTorque, initialMaxSpeed, initialMaxEngingeRPM, initialFuel;

    public RCC_WheelCollider FrontLeftWheelCollider, RearLeftWheelCollider;
    public Transform carHead;
    public GameObject Flame1, Flame2;
    public AudioSource NOSSound;

    // Signed km/h along the car's forward axis.
    float speed;
    public float CurrentSpeed { get { return Mathf.Abs(speed); } }

    void Awake()
    {
        rigid = GetComponent<Rigidbody>();
    }

    void FixedUpdate()
    {
        float dt = Time.deltaTime;
        if (rigid)
            speed = Vector3.Dot(rigid.velocity, transform.forward) * 3.6f;
        float gas = canControl ? gasInput : 0f, brake = canControl ? brakeInput : 0f, steer = canControl ? steerInput : 0f;

        // Torque / 50 gives km/h per second: 1500 reaches 100 km/h in about 3.3 s.
        float acc = engineTorque / 50f * dt, dec = brakeTorque / 50f * dt;
        if (direction == 1)
        {
            if (speed < maxspeed)
                speed = Mathf.Min(speed + gas * acc, maxspeed);
            speed = Mathf.MoveTowards(speed, 0f, brake * dec);
        }
        else if (speed > -maxspeed / 4f)
            speed = Mathf.Max(speed - brake * acc, -maxspeed / 4f);
        if (gas == 0f && brake == 0f)
            speed = Mathf.MoveTowards(speed, 0f, 5f * dt);
        if (speed > maxspeed)
            speed = maxspeed;

        // Turns up to 60 degrees a second, less when slow, the other way when reversing.
        float turn = steer * 60f * Mathf.Clamp(speed / 20f, -1f, 1f) * dt;
        transform.rotation = transform.rotation * Quaternion.Euler(0f, turn, 0f);
        driftingNow = Mathf.Abs(steer) > .5f && CurrentSpeed > 60f;

        if (rigid)
            rigid.velocity = transform.forward * speed / 3.6f;
        else
            transform.position += transform.forward * speed / 3.6f * dt;
    }

    // An AI car's boost, ended by AIUseFullOver.
    public void AIUseFull()
    {
        maxspeed += 20f;
        engineTorque += 3000f;
    }

    public void AIUseFullOver()
    {
        maxspeed -= 20f;
        engineTorque -= 3000f;
    }
}
