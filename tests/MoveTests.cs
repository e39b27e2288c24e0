// The intro, wall climbing, aiming on the move and the AI, through the plug-in as the example loads it.
using MadaraExample;
using MadaraMod.Survivors.Madara.SkillStates;
using RoR2;
using RoR2.CharacterAI;
using UnityEngine;
using Xunit;

namespace MadaraTests
{
    public class MoveTests
    {
        /// <summary>
        /// Reads the current state of the body's "Body" state machine.
        /// </summary>
        static EntityStates.EntityState State(CharacterBody body) => EntityStateMachine.FindByCustomName(body.gameObject, "Body").state;

        // His player body, the intro skipped by moving ahead once it may be (4.1 s).
        static CharacterBody Madara(Host host)
        {
            var body = host.Spawn("madara", null, Vector3.zero, 0f);
            // Moving forward skips the intro once allowed. 4.2 s lands just past the 4.1 s point,
            // so the main state is asserted.
            host.Move(0f, 1f);
            host.Wait(4.2f);
            Assert.IsType<MadaraMain>(State(body));
            return body;
        }

        [Fact]
        public void HeClimbsAWallWhileJumpIsHeld()
        {
            var host = Game.Fresh();
            var body = Madara(host);
            host.Wall(new Vector3(0f, 0f, 3f), 6f, 8f);
            host.Wait(0.5f);
            host.Hold("jump");
            host.Wait(0.3f);
            Assert.False(body.characterMotor.useGravity);
            // The climb speed upward is moveSpeed × sprint multiplier × 1.25.
            Assert.Equal(body.moveSpeed * body.sprintingSpeedMultiplier * 1.25f, body.characterMotor.velocity.y, 2);
            Assert.True(body.transform.position.y > 2f);
        }

        [Theory]
        [InlineData(null, 7.6f)]
        [InlineData("jump", 4.1f)]
        [InlineData("move", 4.1f)]
        [InlineData("special", 4.1f)]
        public void TheIntroEndsAt7_6OrWhenSkippedAfter4_1(string input, float ends)
        {
            var host = Game.Fresh();
            var body = host.Spawn("madara", null, Vector3.zero, 0f);
            float start = Time.time;
            if (input == "move") host.Move(0f, 1f);
            else if (input != null) host.Hold(input);
            // Ticks frame by frame while the intro runs. The 9 s bound stops the loop even if the
            // intro never ends.
            while (State(body) is MadaraIntro && Time.time - start < 9f)
            {
                // He is invincible on every frame of the intro.
                Assert.True(body.HasBuff(RoR2Content.Buffs.HiddenInvincibility));
                host.Tick();
            }
            // The end time must fall within ±0.05 s of the expected 7.6 or 4.1.
            Assert.InRange(Time.time - start, ends - 0.05f, ends + 0.05f);
            Assert.IsAssignableFrom<MadaraMain>(State(body));
            Assert.False(body.HasBuff(RoR2Content.Buffs.HiddenInvincibility));
        }

        [Fact]
        public void LettingGoGivesGravityBackAndALowWallTopLiftsHimOver()
        {
            var host = Game.Fresh();
            var body = Madara(host);
            var motor = body.characterMotor;
            host.Wall(new Vector3(0f, 0f, 3f), 6f, 3f);
            host.Wait(0.5f);
            host.Hold("jump");
            host.Wait(0.1f);
            // Climbing holds exactly one anti-gravity granter, and a single tick after release
            // removes it.
            Assert.Equal(1, motor.gravityParameters.channeledAntiGravityGranterCount);
            host.Release("jump");
            host.Tick();
            Assert.Equal(0, motor.gravityParameters.channeledAntiGravityGranterCount);
            Assert.True(motor.useGravity);
            host.Hold("jump");
            host.Wait(0.6f);
            // With the wall's third argument at 3 instead of 8, holding jump carries him past z
            // 3.5 and above y 3, that is over the top.
            Assert.True(body.transform.position.z > 3.5f && body.transform.position.y > 3f);
            // The granter is released again once he is over.
            Assert.Equal(0, motor.gravityParameters.channeledAntiGravityGranterCount);
        }

        [Theory]
        [InlineData(30f, false)]
        [InlineData(40f, true)]
        public void ASurfaceTooFlatIsNoWall(float tilt, bool gravity)
        {
            var host = Game.Fresh();
            var body = Madara(host);
            host.Wall(new Vector3(0f, 0f, 3f), 6f, 4f, tilt);
            host.Wait(0.5f);
            host.Hold("jump");
            host.Wait(0.1f);
            // At tilt 30 the climb starts and gravity turns off; at 40 it does not.
            Assert.Equal(gravity, body.characterMotor.useGravity);
        }

        [Theory]
        [InlineData("primary", 0f, true)]
        [InlineData("primary", 70f, false)]
        [InlineData("special", 70f, false)]
        [InlineData("secondary", 50f, true)]
        public void AttackingOver60DegreesOffHisMovementDropsTheSprint(string button, float off, bool sprinting)
        {
            var host = Game.Fresh();
            var body = Madara(host);
            host.Hold("sprint");
            host.Wait(0.2f);
            Assert.True(body.isSprinting);
            // His sprint runs along +z, so the aim is rotated `off` degrees from his movement.
            host.Aim(body.aimOrigin + Quaternion.Euler(0f, off, 0f) * Vector3.forward * 1000f);
            host.Hold(button);
            host.Wait(0.1f);
            // Primary at 0° and secondary at 50° keep the sprint. Primary and special at 70° drop
            // it.
            Assert.Equal(sprinting, body.isSprinting);
        }

        [Fact]
        public void AimingOnTheMoveHeFacesHisMovementAndBackpedalsPast110Degrees()
        {
            var host = Game.Fresh();
            var body = Madara(host);
            host.Hold("special");
            // 100° starts no backpedal, 120° does, 100° keeps it, 85° ends it.
            foreach (var (angle, facingAim) in new[] { (100f, false), (120f, true), (100f, true), (85f, false) })
            {
                Vector3 aim = Quaternion.Euler(0f, angle, 0f) * Vector3.forward;
                host.Aim(body.aimOrigin + aim * 1000f);
                host.Wait(0.5f);
                Assert.True(body.shouldAim);
                Vector3 facing = body.characterDirection.forward;
                // A 5° tolerance. The expected facing is the aim when backpedaling, else his +z
                // movement.
                Assert.True(Vector3.Angle(facing, facingAim ? aim : Vector3.forward) < 5f, $"{angle}°: facing {facing}");
            }
        }

        // Every skill but those named is spent; the enemy stands at a distance; the AI's first pick is read.
        [Theory]
        [InlineData(40f, "", "Use Special Tengai Shinsei")]
        [InlineData(40f, "special", "Chase")]
        [InlineData(20f, "special", "Use Secondary Fire")]
        [InlineData(8f, "special", "Use Utility Uchiha Gaeshi")]
        [InlineData(8f, "special utility secondary", "Chase")]
        [InlineData(5f, "special utility secondary primary", "Use Primary Gunbai")]
        [InlineData(70f, "", "Chase")]
        public void TheAIUsesItsSkillsByTheDriversOrderAndRanges(float distance, string spent, string driver)
        {
            var host = Game.Fresh();
            var ai = host.Spawn("madara-ai", null, Vector3.zero, 0f);
            // A slot is spent when its lowercase name appears in `spent`. An empty string spends
            // none.
            foreach (var skill in ai.skillLocator.allSkills)
                if (spent.Contains(ai.skillLocator.FindSkillSlot(skill).ToString().ToLower())) skill.stock = 0;
            // The second dummy stands behind at −(distance + 30), so the one at `distance` is
            // always the nearer, asserted as the current enemy.
            var far = host.Spawn("dummy", "player", new Vector3(0f, 0f, -distance - 30f), 0f);
            var near = host.Spawn("dummy", "player", new Vector3(0f, 0f, distance), 0f);
            var brain = ai.master.GetComponent<BaseAI>();
            Assert.Equal(near.gameObject, brain.currentEnemy.gameObject);
            // Worked case: at 40 with special spent the AI picks Chase, but at 20 it picks the
            // secondary. At 70 even a full kit gives Chase.
            Assert.Equal(driver, brain.selectedSkilldriverName);
        }
    }
}
