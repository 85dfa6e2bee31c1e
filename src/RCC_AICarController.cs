/*
 * Drives an AI car by turning a child NavMeshAgent's desired velocity, six obstacle rays and
 * brake-zone triggers into gas, brake and steer inputs on RCC_CarControllerV3 each physics step.
 * It also tracks race progress on a separate rank waypoint loop. CalculateForwardDis or
 * CalculateBackDis advance the next rank waypoint and count points and laps, and
 * CalculateRankForward or CalculateRankBack compare those counts across cars to give a position.
 * SetRankWayPoint must run before any progress, ranking or RestPos call, since they read the
 * container it stores.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.AI;

public class RCC_AICarController : MonoBehaviour
{
    [HideInInspector]
    public RCC_CarControllerV3 carController;
    [HideInInspector]
    public Rigidbody rigid;

    public RCC_AIWaypointsContainer waypointsContainer;
    /// <summary>
    /// Rank waypoint loop used for progress, laps and RestPos; it stays null until SetRankWayPoint
    /// runs.
    /// </summary>
    RankWaypointsContainer rankWaypointsContainer;
    public Transform nextRankWayTrans;

    public bool isForward = true;
    public int startRank;
    public int nextRankWaypoint = 1;
    public int currentRankWaypoint = 0;
    /// <summary>
    /// Signed distance from the car head to the next rank waypoint along that waypoint's forward
    /// axis, refreshed by CalculateForwardDis or CalculateBackDis and compared between cars when
    /// ranking.
    /// </summary>
    public float distance;
    /// <summary>
    /// Count of rank waypoints passed; it only grows, so within a lap it outranks distance.
    /// </summary>
    public int pointNum;

    public int nextWaypoint = 0;
    public enum AIType { FollowWaypoints, ChasePlayer }
    public AIType _AIType = AIType.FollowWaypoints;
    public LayerMask obstacleLayers = -1;
    public int wideRayLength = 20;
    public int tightRayLength = 20;
    public int sideRayLength = 3;
    public bool isRaycast;
    /// <summary>
    /// Summed steering from the obstacle rays, written by FixedRaycasts and read by the next
    /// Navigation call; it can go past ±1 before Navigation clamps the steer.
    /// </summary>
    float rayInput;
    bool raycasting = false;
    /// <summary>
    /// Seconds the car has been nearly stopped; Resetting switches to reverse at 2 s and back to
    /// forward at 4 s.
    /// </summary>
    float resetTime = 0f;

    float steerInput;

    float gasInput;
    float brakeInput;

    public bool limitSpeed = false;
    public float maximumSpeed = 100f;
    /// <summary>
    /// Target speed of the brake zone the car is inside; 0 outside any zone.
    /// </summary>
    float maximumSpeedInBrakeZone;

    public bool smoothedSteer = true;

    bool inBrakeZone = false;

    /// <summary>
    /// Squared in Awake because it is compared with a squared distance: 40 becomes 1600, so a
    /// waypoint counts as reached within 40 units.
    /// </summary>
    public int nextWaypointPassRadius = 40;



    /// <summary>
    /// Last lap value already checked against the map's lap count, so that check runs once per lap
    /// change.
    /// </summary>
    int lapTemp;
    public int lap;

    public int rank;

    public bool ignoreWaypointNow;

    private NavMeshAgent navigator;
    private GameObject navigatorObject;

    void Awake()
    {
        rigid = GetComponent<Rigidbody>();
        carController = GetComponent<RCC_CarControllerV3>();
        nextWaypointPassRadius *= nextWaypointPassRadius;
    }

    public bool starttime;

    public float alltime;

    Vector3 localForward = new Vector3(0, 0, 1);

    void Start()
    {
        alltime = 0;

        // The agent sits on a child object; the car itself moves through RCC_CarControllerV3
        // inputs, and this class reads the agent only for desiredVelocity, isOnNavMesh and
        // SetDestination.
        navigatorObject = new GameObject("Navigator");
        navigatorObject.transform.parent = transform;
        navigatorObject.transform.localPosition = Vector3.zero;

        navigator = navigatorObject.AddComponent<NavMeshAgent>();
        navigator.radius = 1f;
        navigator.speed = 1f;
        navigator.angularSpeed = 1000f;
        navigator.height = 1f;

        navigator.avoidancePriority = 50;
        carController.AIController = true;


        if (gameObject.tag == "Player")
        {

            enabled = false;
            carController.AIController = false;
            racername = "You";
            isPlayer = true;
        }

        // Runs for every car, so Update and FixedUpdate stay off until enabled is set true again;
        // for the player it repeats the line above.
        enabled = false;
    }

    public CarLevel cl;

    public string racername;

    public string carname;

    public void SetRankWayPoint(RankWaypointsContainer rankway, bool isForward, int lap, int startRank,
        int aiwaypoint, int currentRankWaypoint)
    {
        this.currentRankWaypoint = currentRankWaypoint;
        this.isForward = isForward;
        this.lap = lap;
        this.startRank = startRank;
        // Progress starts by aiming at startRank itself, so in forward mode the first crossing of
        // it is the one isfrist skips.
        nextRankWaypoint = startRank;
        nextWaypoint = aiwaypoint;

        rankWaypointsContainer = rankway;
        nextRankWayTrans = rankWaypointsContainer.waypoints[nextRankWaypoint];

        // currentDir is the segment from the current to the next rank waypoint, recomputed after
        // every advance.
        currentDir = rankWaypointsContainer.waypoints[nextRankWaypoint].position
            - rankWaypointsContainer.waypoints[currentRankWaypoint].position;

    }

    void Update()
    {

        Vector3 pos;
        pos.x = 0f;
        pos.y = carController.FrontLeftWheelCollider.transform.localPosition.y;
        pos.z = carController.FrontLeftWheelCollider.transform.localPosition.z;

        // Pins the agent each frame to the car's centre line at the front-left wheel collider's
        // local y and z, so its path is measured from there and not from wherever the agent moved
        // itself.
        navigator.transform.localPosition = pos;
    }

    void FixedUpdate()
    {
        if (!carController.canControl)
            return;

        // Navigation runs before FixedRaycasts, so steering uses the rayInput from the previous
        // physics step.
        Navigation();

        if (isRaycast)
            FixedRaycasts();

        ApplyTorques();
        Resetting();

        if (usefulling)
        {
            // Counts down the 4 s boost started by UseFull; the whole countdown pauses while
            // canControl is false.
            usedFullTimer -= Time.deltaTime;

            if (usedFullTimer <= 0)
            {
                usefulling = false;
                carController.AIUseFullOver();
            }
        }
    }

    [HideInInspector]
    public bool isPlayer;

    /// <summary>
    /// Reads the agent's desired velocity in the car's local space and scales its sideways part by
    /// 1.5 before clamping: local x 0.4 gives 0.6, 0.8 clamps to 1. It is read before
    /// SetDestination, so it follows the path set on an earlier step.
    /// </summary>
    void Navigation()
    {
        //	This method calculates target data from selected target, and determines steer and gas inputs.
        //先计算方向差
        float relativeVectorFromWaypointToDestinationOnXAxis = Mathf.Clamp(transform.InverseTransformDirection(navigator.desiredVelocity).x * 1.5f, -1f, 1f);
        if (_AIType == AIType.FollowWaypoints)
        {

            if (navigator.isOnNavMesh)
            {
                navigator.SetDestination(waypointsContainer.waypoints[nextWaypoint].position);
            }

        }
        else
        {
            if (navigator.isOnNavMesh)
            {
                // ChasePlayer steers toward the container's target and never advances
                // nextWaypoint.
                navigator.SetDestination(waypointsContainer.target.position);
            }

        }

        //计算目标转向数据
        if (carController.direction == 1)
        {

            if (!ignoreWaypointNow)
                steerInput = (Mathf.Clamp((relativeVectorFromWaypointToDestinationOnXAxis + rayInput), -1f, 1f));
            else
                steerInput = (Mathf.Clamp((rayInput), -1f, 1f));


        }
        else
        {

            // In reverse both terms are negated, so the car backs away turning the opposite way;
            // ignoreWaypointNow is not consulted here.
            steerInput = (Mathf.Clamp((-relativeVectorFromWaypointToDestinationOnXAxis - rayInput), -1f, 1f));

        }
        if (!inBrakeZone)
        {

            if (carController.CurrentSpeed >= 25)
            {
                // At 25 or more, braking grows with steering up to 0.85: a steer of 0.5 gives
                // 0.425.
                brakeInput = Mathf.Lerp(0f, .85f, Mathf.Abs(steerInput));//转向系数


            }
            else
            {

                brakeInput = 0f;

            }

        }
        else
        {

            // Brake rises from 0 at the target speed to 1 at twice it, since Lerp clamps t: target
            // 50 and speed 75 give 0.5; below target it is 0.
            brakeInput = Mathf.Lerp(0f, 1f, ((carController.CurrentSpeed) - maximumSpeedInBrakeZone) / maximumSpeedInBrakeZone);

        }


        if (!inBrakeZone)
        {

            if (carController.CurrentSpeed >= 10)
            {

                // Gas stays between 0.75 and 1; a path term of 1 with no ray input gives 1 - 0.1 =
                // 0.9.
                if (!carController.changingGear)
                    gasInput = Mathf.Clamp((1f - (Mathf.Abs(relativeVectorFromWaypointToDestinationOnXAxis / 10) - Mathf.Abs(rayInput / 10))), .75f, 1f);//速度对于方向系数
                else
                    gasInput = 0f;

            }
            else
            {

                if (!carController.changingGear)
                {

                    gasInput = 1f;

                }
                else
                {

                    gasInput = 0f;

                }

            }

        }
        else
        {

            if (!carController.changingGear)
                gasInput = Mathf.Lerp(1f, 0f, carController.CurrentSpeed / maximumSpeedInBrakeZone);
            else
                gasInput = 0f;

        }
        if (_AIType == AIType.FollowWaypoints)
        {
            //	If distance to next waypoint is smaller than X, pass to the next waypoint.
            if ((transform.position - waypointsContainer.waypoints[nextWaypoint].position).sqrMagnitude < nextWaypointPassRadius)
                UpdateNextWaypoint();

        }
    }

    /// <summary>
    /// Frees a stuck car: time accumulates only while speed is at most 5 and local forward velocity
    /// is under 1; between 5 and 25 the timer holds its value.
    /// </summary>
    void Resetting()
    {

        if (carController.CurrentSpeed <= 5)
        {

            if (transform.InverseTransformDirection(rigid.velocity).z < 1f)
                resetTime += Time.deltaTime;

        }

        if (resetTime >= 2f)
            carController.direction = -1;

        // At 4 s, or once speed reaches 25, the car goes forward again and the timer restarts.
        if (resetTime >= 4f || carController.CurrentSpeed >= 25f)
        {

            carController.direction = 1;
            resetTime = 0f;

        }

    }

    /// <summary>
    /// Casts six rays from one origin: wide ones at ±25° with wideRayLength, tight ones at ±7° with
    /// tightRayLength, side ones at ±90° with sideRayLength.
    /// </summary>
    void FixedRaycasts()
    {

        Vector3 fwd = transform.TransformDirection(localForward);
        Vector3 pos;
        pos.x = transform.localPosition.x;
        pos.y = carController.FrontLeftWheelCollider.transform.position.y;
        pos.z = transform.localPosition.z;

        RaycastHit hit;
        bool wideRightWarning = false;
        bool wideLeftWarning = false;
        bool tightRightWarning = false;
        bool tightLeftWarning = false;
        bool sideRightWarning = false;
        bool sideLeftWarning = false;

        float wideRightSensorInput = 0f;
        float wideLeftSensorInput = 0f;
        float tightRightSensorInput = 0f;
        float tightLeftSensorInput = 0f;
        float sideRightSensorInput = 0f;
        float sideLeftSensorInput = 0f;

        // Positive angles about up point right, and right-hand hits give negative (leftward)
        // steer; a ray whose nearest hit is a trigger or has this car's transform as root counts
        // as clear.
        if (Physics.Raycast(pos, Quaternion.AngleAxis(25, transform.up) * fwd, out hit, wideRayLength, obstacleLayers) && !hit.collider.isTrigger && hit.transform.root != transform)
        {

            // Wide rays weigh at most 0.5, fading to 0 at full length.
            wideRightSensorInput = Mathf.Lerp(-.5f, 0f, hit.distance / wideRayLength);
            wideRightWarning = true;

        }
        else
        {

            wideRightSensorInput = 0f;
            wideRightWarning = false;

        }

        if (Physics.Raycast(pos, Quaternion.AngleAxis(-25, transform.up) * fwd, out hit, wideRayLength, obstacleLayers) && !hit.collider.isTrigger && hit.transform.root != transform)
        {

            wideLeftSensorInput = Mathf.Lerp(.5f, 0f, hit.distance / wideRayLength);
            wideLeftWarning = true;

        }
        else
        {

            wideLeftSensorInput = 0f;
            wideLeftWarning = false;

        }

        if (Physics.Raycast(pos, Quaternion.AngleAxis(7, transform.up) * fwd, out hit, tightRayLength, obstacleLayers) && !hit.collider.isTrigger && hit.transform.root != transform)
        {

            // Tight rays weigh up to 1: a hit at 5 of 20 units gives -0.75.
            tightRightSensorInput = Mathf.Lerp(-1f, 0f, hit.distance / tightRayLength);
            tightRightWarning = true;

        }
        else
        {

            tightRightSensorInput = 0f;
            tightRightWarning = false;

        }

        if (Physics.Raycast(pos, Quaternion.AngleAxis(-7, transform.up) * fwd, out hit, tightRayLength, obstacleLayers) && !hit.collider.isTrigger && hit.transform.root != transform)
        {

            tightLeftSensorInput = Mathf.Lerp(1f, 0f, hit.distance / tightRayLength);
            tightLeftWarning = true;

        }
        else
        {

            tightLeftSensorInput = 0f;
            tightLeftWarning = false;

        }

        if (Physics.Raycast(pos, Quaternion.AngleAxis(90, transform.up) * fwd, out hit, sideRayLength, obstacleLayers) && !hit.collider.isTrigger && hit.transform.root != transform)
        {

            sideRightSensorInput = Mathf.Lerp(-1f, 0f, hit.distance / sideRayLength);
            sideRightWarning = true;

        }
        else
        {

            sideRightSensorInput = 0f;
            sideRightWarning = false;

        }

        if (Physics.Raycast(pos, Quaternion.AngleAxis(-90, transform.up) * fwd, out hit, sideRayLength, obstacleLayers) && !hit.collider.isTrigger && hit.transform.root != transform)
        {

            sideLeftSensorInput = Mathf.Lerp(1f, 0f, hit.distance / sideRayLength);
            sideLeftWarning = true;

        }
        else
        {

            sideLeftSensorInput = 0f;
            sideLeftWarning = false;

        }
        if (wideRightWarning || wideLeftWarning || tightRightWarning || tightLeftWarning || sideRightWarning || sideLeftWarning)
        {

            raycasting = true;

        }
        else
        {

            raycasting = false;

        }

        if (raycasting)
        {

            rayInput = wideRightSensorInput + tightLeftSensorInput + tightRightSensorInput + wideLeftSensorInput + sideRightSensorInput
                + sideLeftSensorInput;

        }
        else
        {

            rayInput = 0f;

        }

        // A strong sum, like the -0.75 above, makes Navigation steer on rays alone.
        if (raycasting && Mathf.Abs(rayInput) > .5f)
        {
            ignoreWaypointNow = true;
        }
        else
        {
            ignoreWaypointNow = false;
        }

    }

    /// <summary>
    /// In reverse, gas is zeroed and the computed gas value is sent as brake input instead.
    /// </summary>
    void ApplyTorques()
    {

        if (carController.direction == 1)
        {

            if (!limitSpeed)
            {

                carController.gasInput = gasInput;

            }
            else
            {

                // Full gas up to 90% of maximumSpeed, then fading to 0 at it: with maximum 100 and
                // speed 95 the factor is 0.5.
                carController.gasInput = gasInput * Mathf.Clamp01(Mathf.Lerp(10f, 0f, carController.CurrentSpeed / maximumSpeed));

            }

        }
        else
        {

            carController.gasInput = 0f;

        }

        if (smoothedSteer)
        {

            // Moves steering a share of the gap each step: with a 0.02 s step, t is 0.4.
            carController.steerInput = Mathf.Lerp(carController.steerInput, steerInput, Time.deltaTime * 20f);

        }
        else
        {

            carController.steerInput = steerInput;

        }

        if (carController.direction == 1)
        {

            carController.brakeInput = brakeInput;

        }
        else
        {
            carController.brakeInput = gasInput;

        }
    }

    private void OnTriggerEnter(Collider col)
    {
        //	Handles NOS pickups; otherwise sets target speed in brake zone.
        if (col.CompareTag("NOS1"))
        {
            col.gameObject.SetActive(false);

            if (!carController.AIController)
            {
                // Only the player's car fills the gauge, by 4 here and 8 for NOS2.
                GameMgr.Instance.gameControll.AddFull(4);
            }
            SoundManager.Instance.PlayAudio("eat");
            var fk = PoolManager.Instance.GetObject("Fire");
            fk.transform.position = col.transform.position;
            if (carController.AIController)
            {
                // Random.Range with ints excludes 100, so 79 of the 100 values pass and an AI
                // boosts on about 79% of NOS1 pickups.
                if (UnityEngine.Random.Range(0, 100) > 20)
                {
                    UseFull();
                }
            }
        }
        else if (col.CompareTag("NOS2"))
        {
            col.gameObject.SetActive(false);
            if (!carController.AIController)
            {
                GameMgr.Instance.gameControll.AddFull(8);
            }

            SoundManager.Instance.PlayAudio("eat");
            var fk = PoolManager.Instance.GetObject("Fire");
            fk.transform.position = col.transform.position;
            if (carController.AIController)
            {

                // NOS2 always boosts an AI; UseFull ignores it if a boost is already running.
                UseFull();
            }
        }
        else
        {
            if (col.gameObject.GetComponent<RCC_AIBrakeZone>())
            {

                inBrakeZone = true;
                maximumSpeedInBrakeZone = col.gameObject.GetComponent<RCC_AIBrakeZone>().targetSpeed;

            }
        }

    }

    private void OnTriggerExit(Collider col)
    {
        //	Clears target speed in brake zone.
        if (col.gameObject.GetComponent<RCC_AIBrakeZone>())
        {

            inBrakeZone = false;
            maximumSpeedInBrakeZone = 0f;

        }

    }

    /// <summary>
    /// Steps the driving waypoint index with wraparound: forward past the last goes to 0, backward
    /// below 0 goes to the last.
    /// </summary>
    public void UpdateNextWaypoint()
    {

        if (isForward)
        {//正向

            nextWaypoint++;

            if (nextWaypoint >= waypointsContainer.waypoints.Count)
                nextWaypoint = 0;

        }
        else
        {


            nextWaypoint--;

            if (nextWaypoint < 0)
                nextWaypoint = waypointsContainer.waypoints.Count - 1;

        }

    }

    public Vector3 currentDir;//aicar 的朝向

    /// <summary>
    /// distance projects the head-to-waypoint vector on the waypoint's forward axis: waypoint at z
    /// 10 facing +z, head at z 4 gives 6, head at z 11 gives -1 and counts as passed. One waypoint
    /// at most is passed per call.
    /// </summary>
    public void CalculateForwardDis()
    {

        if (starttime)
        {
            alltime += Time.deltaTime;
        }

        distance = Mathf.Cos(Vector3.Angle(nextRankWayTrans.position - carController.carHead.position, nextRankWayTrans.forward) * Mathf.Deg2Rad) * Vector3.Distance(nextRankWayTrans.position, carController.carHead.position);//向量夹角

        if (distance <= 0)
        {

            // Passing waypoint 0 sets current to the last index so the increments below leave
            // current at 0 and next at 1.
            if (nextRankWaypoint == 0)
            {
                currentRankWaypoint = rankWaypointsContainer.waypoints.Count - 1;
            }
            if (nextRankWaypoint == startRank)
            {
                // The first arrival at startRank adds no lap; each later one adds one.
                if (!isfrist)
                {
                    lap++;
                }
                isfrist = false;
            }
            nextRankWaypoint++;
            pointNum++;
            currentRankWaypoint++;

            if (nextRankWaypoint >= rankWaypointsContainer.waypoints.Count)
            {
                nextRankWaypoint = 0;
            }

            if (currentRankWaypoint >= rankWaypointsContainer.waypoints.Count)
            {
                currentRankWaypoint = 0;
            }

            nextRankWayTrans = rankWaypointsContainer.waypoints[nextRankWaypoint];

            currentDir = rankWaypointsContainer.waypoints[nextRankWaypoint].position
            - rankWaypointsContainer.waypoints[currentRankWaypoint].position;

            if (lapTemp != lap)
            {
                lapTemp = lap;//保持一致避免多次计算
                // Stops the timer once lap reaches the map's lap count.
                if (lapTemp >= MapManager.Instance.currentMap.lap)
                {
                    starttime = false;
                }
            }

            distance = Mathf.Cos(Vector3.Angle(nextRankWayTrans.position - carController.carHead.position, nextRankWayTrans.forward) * Mathf.Deg2Rad) * Vector3.Distance(nextRankWayTrans.position, carController.carHead.position);//向量夹角
        }
    }


    public void CalculateBackDis()
    {


        if (starttime)
        {
            alltime += Time.deltaTime;
        }

        // Mirror for driving the route backwards: the waypoint counts as passed once the value
        // reaches zero or above. Here every crossing of startRank adds a lap, and the timer stops
        // once lap reaches the map's lap count.
        distance = Mathf.Cos(Vector3.Angle(carController.carHead.position - nextRankWayTrans.position, -nextRankWayTrans.forward) * Mathf.Deg2Rad) * Vector3.Distance(nextRankWayTrans.position, carController.carHead.position);//向量夹角

        if (distance >= 0)
        {
            // Mirror of the forward wrap: with next at the last index, current becomes 0, and the
            // decrements leave current at the last index and next one below it.
            if (nextRankWaypoint == rankWaypointsContainer.waypoints.Count - 1)
            {
                currentRankWaypoint = 0;
            }
            if (nextRankWaypoint == startRank)
            {
                lap++;
            }
            nextRankWaypoint--;
            pointNum++;
            currentRankWaypoint--;

            if (nextRankWaypoint < 0)
            {
                nextRankWaypoint = rankWaypointsContainer.waypoints.Count - 1;
            }

            if (currentRankWaypoint < 0)
            {
                currentRankWaypoint = rankWaypointsContainer.waypoints.Count - 1;
            }

            nextRankWayTrans = rankWaypointsContainer.waypoints[nextRankWaypoint];

            currentDir = rankWaypointsContainer.waypoints[nextRankWaypoint].position
            - rankWaypointsContainer.waypoints[currentRankWaypoint].position;


            if (lapTemp != lap)
            {
                lapTemp = lap;
                if (lapTemp >= MapManager.Instance.currentMap.lap)
                {
                    starttime = false;
                }
            }
        }
    }



    /// <summary>
    /// Makes the first pass of startRank in CalculateForwardDis skip the lap count;
    /// CalculateBackDis does not use it.
    /// </summary>
    bool isfrist = true;

    /// <summary>
    /// rank is 1 plus the other cars ahead: more laps; or same lap and more points; or same lap, no
    /// more points, same current waypoint and smaller distance. Equal distances count for neither
    /// car, so two can share a rank.
    /// </summary>
    public void CalculateRankForward(List<RCC_AICarController> cars)
    {
        rank = 1;
        for (int i = 0; i < cars.Count; i++)
        {
            if (cars[i] == this)
            {
                continue;
            }
            var c = cars[i];

            if (c.lap > lap)
            {
                rank++;
            }
            else if (c.lap == lap)
            {
                if (c.pointNum > pointNum)
                {
                    rank++;
                }
                else if (c.currentRankWaypoint == currentRankWaypoint)
                {
                    if (c.distance < distance)
                    {
                        rank++;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same ordering for the backward direction, but equal or greater distance counts as ahead, so
    /// two cars at the same distance both drop one place.
    /// </summary>
    public void CalculateRankBack(List<RCC_AICarController> cars)
    {
        int r = 1;
        for (int i = 0; i < cars.Count; i++)
        {
            if (cars[i] == this)
            {
                continue;
            }
            var c = cars[i];

            if (c.lap > lap)
            {
                r++;
            }
            else if (c.lap == lap)
            {
                if (c.pointNum > pointNum)
                {
                    r++;
                }
                else if (c.currentRankWaypoint == currentRankWaypoint)
                {
                    if (c.distance >= distance)
                    {
                        r++;
                    }
                }
            }
        }
        if (rank != r)
        {
            rank = r;
        }
    }



    /// <summary>
    /// Puts the car on its current rank waypoint with zero velocity; backward runs add 180° of yaw
    /// so it faces down the reversed route.
    /// </summary>
    public void RestPos()
    {

        rigid.velocity = Vector3.zero;

        if (isForward)
        {

            transform.position = rankWaypointsContainer.waypoints[currentRankWaypoint].position;
            transform.rotation = rankWaypointsContainer.waypoints[currentRankWaypoint].rotation;

            RCC_Camera.Instance.SetStartCameraPos();

        }
        else
        {
            transform.position = rankWaypointsContainer.waypoints[currentRankWaypoint].position;
            transform.rotation = Quaternion.Euler(new Vector3(
                rankWaypointsContainer.waypoints[currentRankWaypoint].eulerAngles.x,
                rankWaypointsContainer.waypoints[currentRankWaypoint].eulerAngles.y + 180f,
                rankWaypointsContainer.waypoints[currentRankWaypoint].eulerAngles.z));

            RCC_Camera.Instance.SetStartCameraPos();

        }
    }

    public void SetAiInfo(string racername, string carname, CarLevel cl, float maxspeed, float acc)
    {

        this.racername = racername;
        this.carname = carname;
        this.cl = cl;
        carController.engineTorque = acc;
        carController.maxspeed = maxspeed;
        // maximumSpeed mirrors maxspeed so the limitSpeed cap in ApplyTorques uses the same value.
        maximumSpeed = maxspeed;
    }

    /// <summary>
    /// True while an AI boost runs; FixedUpdate counts usedFullTimer down and calls AIUseFullOver
    /// at 0.
    /// </summary>
    bool usefulling = false;
    float usedFullTimer = 4f;

    /// <summary>
    /// Starts a 4 s AI boost through AIUseFull; a call during a running boost is ignored instead of
    /// extending it.
    /// </summary>
    public void UseFull()
    {
        if (usefulling)
        {
            return;
        }
        usefulling = true;
        usedFullTimer = 4f;

        carController.AIUseFull();
    }

}
