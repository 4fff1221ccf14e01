// Stand-in for the game's altered Standard Assets RigidbodyFirstPersonController: walks the body from
// the Horizontal and Vertical axes unless in_boat, falls onto the ground below, jumps when m_Jump is
// set, runs faster while the stamina from SetRun lasts, switches its step sound in water, and turns
// the view with Str_Island_Game.LockRotation.
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

namespace UnityStandardAssets.Characters.FirstPerson
{
    [RequireComponent(typeof(Rigidbody), typeof(CapsuleCollider))]
    public class RigidbodyFirstPersonController : MonoBehaviour
    {
        public Camera cam;
        public float forwardSpeed = 4f;
        public float runMultiplier = 2f;
        public float jumpSpeed = 5f;
        public float staminaPerSecond = 0.1f;
        public AudioSource stepSound;
        public AudioClip groundStepClip;
        public AudioClip waterStepClip;
        public Str_Island_Game.LockRotation mouseLook = new Str_Island_Game.LockRotation();
        public bool m_Jump;
        public bool in_boat;

        Rigidbody m_RigidBody;
        CapsuleCollider m_Capsule;
        float m_Stamina;

        public Vector3 Velocity { get { return m_RigidBody.velocity; } }

        void Awake()
        {
            m_RigidBody = GetComponent<Rigidbody>();
            m_Capsule = GetComponent<CapsuleCollider>();
        }

        void Start()
        {
            mouseLook.Init(transform, cam.transform);
        }

        void Update()
        {
            mouseLook.LookRotation(transform, cam.transform);
        }

        public void SetRun(float stamina)
        {
            m_Stamina = stamina;
        }

        public void ChangeStepSound(bool inWater)
        {
            stepSound.clip = inWater ? waterStepClip : groundStepClip;
        }

        void FixedUpdate()
        {
            if (in_boat)
            {
                m_RigidBody.velocity = Vector3.zero;
                return;
            }
            Vector3 input = new Vector3(CrossPlatformInputManager.GetAxis("Horizontal"), 0, CrossPlatformInputManager.GetAxis("Vertical"));
            Vector3 move = transform.right * input.x + transform.forward * input.z;
            move.y = 0;
            if (move.sqrMagnitude > 1)
                move.Normalize();
            float speed = forwardSpeed;
            if (m_Stamina > 0 && move.sqrMagnitude > 0)
            {
                speed *= runMultiplier;
                m_Stamina -= Time.deltaTime * staminaPerSecond;
            }
            // Velocity is written directly each physics step and gravity is added by hand, where
            // the Standard Assets controller pushes the body with impulse forces.
            Vector3 v = move * speed;
            v.y = m_RigidBody.velocity.y;

            RaycastHit hit;
            float half = m_Capsule.height / 2f;
            bool grounded = Physics.SphereCast(transform.position, m_Capsule.radius * 0.5f, Vector3.down, out hit, half - m_Capsule.radius * 0.5f + 0.1f, Physics.AllLayers, QueryTriggerInteraction.Ignore);
            if (grounded && v.y <= 0)
            {
                v.y = 0;
                transform.position = new Vector3(transform.position.x, hit.point.y + half, transform.position.z);
            }
            else
            {
                v.y -= 9.81f * Time.deltaTime;
            }
            if (grounded && m_Jump)
            {
                // Jumping sets the upward speed outright instead of adding an impulse as Standard
                // Assets does.
                v.y = jumpSpeed;
            }
            m_Jump = false;
            m_RigidBody.velocity = v;
        }
    }
}
