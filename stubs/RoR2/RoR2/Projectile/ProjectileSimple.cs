// Stand-in for the game's ProjectileSimple (with the single-target impact): flies along its forward, damages the first enemy it meets or stops at a wall.
using UnityEngine;

namespace RoR2.Projectile
{
    public partial class ProjectileSimple : MonoBehaviour
    {
        public float desiredForwardSpeed = 40f, lifetime = 5f, radius = 0.3f, age;
        public GameObject impactEffect;
        public Rigidbody rigidbody;

        void Awake()
        {
            rigidbody = GetComponent<Rigidbody>();
            if (!rigidbody) rigidbody = gameObject.AddComponent<Rigidbody>();
        }

        public void SetForwardSpeed(float speed)
        {
            desiredForwardSpeed = speed;
            rigidbody.velocity = transform.forward * speed;
        }

        void FixedUpdate()
        {
            float dt = Time.fixedDeltaTime;
            age += dt;
            var velocity = transform.forward * desiredForwardSpeed;
            rigidbody.velocity = velocity;
            var from = transform.position;
            var step = velocity * dt;
            var to = from + step;
            if (age >= lifetime) { Destroy(gameObject); return; }
            // Unlike the game's ProjectileSimple, which only moves the shot and leaves hits to
            // separate impact components, this stub finds its own hits: first a live enemy hurt
            // box or hurt-box-less body within radius of the next position, then a wall hit by a
            // ray along the step.
            var pc = GetComponent<ProjectileController>();
            var team = pc && pc.teamFilter ? pc.teamFilter.teamIndex : TeamIndex.None;
            var owner = pc ? pc.owner : null;
            foreach (var col in Physics.OverlapSphere(to, radius, LayerIndex.entityPrecise.mask, QueryTriggerInteraction.Collide))
            {
                var hb = col.GetComponent<HurtBox>();
                var hc = Util.HealthOf(hb);
                if (hc && hc.alive && hc.gameObject != owner && FriendlyFireManager.ShouldDirectHitProceed(hc, team)) { Impact(hc, hb, col.transform.position); return; }
            }
            foreach (var b in Util.BodiesWithoutHurtBoxes())
                if (b.healthComponent.alive && b.gameObject != owner && FriendlyFireManager.ShouldDirectHitProceed(b.healthComponent, team)
                    && Vector3.Distance(b.corePosition, to) <= radius + b.radius) { Impact(b.healthComponent, null, b.corePosition); return; }
            if (step.sqrMagnitude > 0f && Physics.Raycast(from, step, out var hit, step.magnitude + radius, LayerIndex.world.mask, QueryTriggerInteraction.Ignore))
            {
                transform.position = hit.point;
                Impact(null, null, hit.point);
                return;
            }
            transform.position = to;
        }

        void Impact(HealthComponent victim, HurtBox hurtBox, Vector3 at)
        {
            var pc = GetComponent<ProjectileController>();
            var pd = GetComponent<ProjectileDamage>();
            if (victim && pd)
                victim.TakeDamage(new DamageInfo
                {
                    attacker = pc ? pc.owner : null, inflictor = gameObject, damage = pd.damage, crit = pd.crit, position = at,
                    force = transform.forward * pd.force, procCoefficient = pc ? pc.procCoefficient : 1f,
                    damageType = pd.damageType,
                });
            if (impactEffect) EffectManager.SimpleImpactEffect(impactEffect, at, -transform.forward, true);
            Destroy(gameObject);
        }
    }
}
