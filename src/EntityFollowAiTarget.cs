/*
 * Steers an entity toward points on the player's AiTarget sphere. Every 1–10 seconds a random
 * point is chosen. The entity heads for that point until it is within distanceTooClose, then turns
 * away for flyingAwayTime. FixedUpdate slerps the rigidbody toward toRotation at the rate speed
 * and adds a roll from yRot. Steering stops while the entity is falling.
 */
using UnityEngine;

public class EntityFollowAiTarget : MonoBehaviour {
    public float speed = 1f;
    public float distanceTooClose = 30f;
    public float flyingAwayTime = 1f;

    private Transform player;
    private EntityController entityController;
    private Quaternion toRotation;
    private float prevRotY;
    private AiTargetSphere aiTarget;
    private int aiPointIdx;
    private float aiPointSwapTime;
    private State state;
    private float stateTime;
    private Rigidbody rigid;
    private float yRot;

    private void OnEnable() {
        player = GameObject.FindWithTag("Player").transform;
        aiTarget = player.FindChild("AiTarget").GetComponent<AiTargetSphere>();
    }

    private void Awake() {
        entityController = GetComponent<EntityController>();
        state = State.FlyingTowardsTarget;
        // The negative start value forces a point choice on the first Update.
        aiPointSwapTime = -1f;
        rigid = GetComponent<Rigidbody>();
    }

    private void FixedUpdate() {
        rigid.rotation = Quaternion.Slerp(rigid.rotation, toRotation, speed * Time.fixedDeltaTime);
        rigid.rotation *= Quaternion.AngleAxis(yRot, Vector3.forward);
    }

    private void Update() {
        if (entityController.isFalling()) {
            return;
        }

        aiPointSwapTime -= Time.deltaTime;
        if (aiPointSwapTime < 0f) {
            ChooseNewAiPoint();
        }

        switch (state) {
            case State.FlyingTowardsTarget: {
                    Vector3 toAiPoint = aiTarget.GetAiPoint(aiPointIdx) - transform.position;
                    if (toAiPoint.magnitude <= distanceTooClose) {
                        state = State.FlyingAwayTarget;
                        stateTime = flyingAwayTime;
                        // The cross product of the player-to-entity vector and the entity's left
                        // gives a heading perpendicular to both, used to break away.
                        Vector3 cross = Vector3.Cross(transform.position - player.position, -transform.right);
                        toRotation = Quaternion.LookRotation(cross);
                    } else {
                        toRotation = Quaternion.LookRotation(toAiPoint);
                    }
                } break;
            case State.FlyingAwayTarget: {
                    stateTime = Mathf.Max(0f, stateTime - Time.deltaTime);
                    if (stateTime == 0f) {
                        state = State.FlyingTowardsTarget;
                    }
                } break;
        }

        // yRot is the drop in local yaw since the last frame, clamped to 0..3. Example: yaw 90 to
        // 88 gives 2 degrees of roll, and 88 to 90 gives 0.
        yRot = Mathf.Clamp(prevRotY - transform.localEulerAngles.y, 0f, 3f);
        prevRotY = transform.localEulerAngles.y;
    }

    private void ChooseNewAiPoint() {
        // The integer Range returns indices from 0 to pointCount - 1.
        aiPointIdx = UnityEngine.Random.Range(0, aiTarget.pointCount);
        aiPointSwapTime = UnityEngine.Random.Range(1f, 10f);
    }

    private enum State {
        FlyingTowardsTarget,
        FlyingAwayTarget
    }

}
