/*
 * Checks the engine's physics on colliders built in code. Each test clears the scene with
 * EngineHost.Reset and places spheres or boxes. It then either queries Physics directly or
 * advances frames with EngineHost.Tick and reads the trigger callbacks that PhysicsTriggerLog
 * records. The layer test changes the global collision matrix and restores it before it ends.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// xUnit runs the tests of one collection one after another, which these tests need because
    /// they share the engine scene and the layer collision matrix.
    /// </summary>
    [Collection("engine")]
    public class PhysicsTests
    {
        /// <summary>
        /// Records every trigger callback in call order as the event kind plus the other collider's
        /// name, so the tests can compare exact sequences.
        /// </summary>
        public class PhysicsTriggerLog : MonoBehaviour
        {
            public List<string> events = new List<string>();

            void OnTriggerEnter(Collider other) { events.Add("Enter " + other.name); }
            void OnTriggerStay(Collider other) { events.Add("Stay " + other.name); }
            void OnTriggerExit(Collider other) { events.Add("Exit " + other.name); }
        }

        static SphereCollider Sphere(string name, Vector3 position, float radius)
        {
            GameObject go = new GameObject(name);
            go.transform.position = position;
            SphereCollider c = go.AddComponent<SphereCollider>();
            c.radius = radius;
            return c;
        }

        [Fact]
        public void OverlapSphereFindsOnlyCollidersInRange()
        {
            EngineHost.Reset();
            Sphere("near", new Vector3(2f, 0f, 0f), 0.5f);
            Sphere("far", new Vector3(10f, 0f, 0f), 0.5f);
            // A default box is one unit on a side, so its nearest face is at z = -1.9, inside
            // radius 2, while its centre at 2.4 is not: the query tests shape overlap, not
            // centres.
            BoxCollider box = new GameObject("box").AddComponent<BoxCollider>();
            box.transform.position = new Vector3(0f, 0f, -2.4f);

            List<string> found = new List<string>();
            // Near's surface is 1.5 from the origin, inside radius 2, while far's is 9.5 away.
            foreach (Collider c in Physics.OverlapSphere(Vector3.zero, 2f))
            {
                found.Add(c.name);
            }

            Assert.Contains("near", found);
            Assert.Contains("box", found);
            Assert.DoesNotContain("far", found);
        }

        [Fact]
        public void TriggerEntersStaysAndExitsAsAnObjectMovesThrough()
        {
            EngineHost.Reset();
            SphereCollider zone = Sphere("zone", Vector3.zero, 1f);
            zone.isTrigger = true;
            PhysicsTriggerLog zoneLog = zone.gameObject.AddComponent<PhysicsTriggerLog>();
            // The mover starts clear of the zone: the spheres overlap only when their centres are
            // closer than 1 + 0.5 = 1.5.
            SphereCollider mover = Sphere("mover", new Vector3(-5f, 0f, 0f), 0.5f);
            // The rigidbody on one side is what lets the pair report triggers, and being kinematic
            // it moves only where the test puts it.
            mover.gameObject.AddComponent<Rigidbody>().isKinematic = true;
            PhysicsTriggerLog moverLog = mover.gameObject.AddComponent<PhysicsTriggerLog>();

            EngineHost.Tick();
            Assert.Empty(zoneLog.events);

            // The centres are now 1 apart, under 1.5, so both sides get Enter in the same tick.
            mover.transform.position = new Vector3(-1f, 0f, 0f);
            EngineHost.Tick();
            Assert.Equal(new[] { "Enter mover" }, zoneLog.events);
            Assert.Equal(new[] { "Enter zone" }, moverLog.events);

            EngineHost.Tick();
            Assert.Equal("Stay mover", zoneLog.events[zoneLog.events.Count - 1]);

            // The centres are 5 apart, so the overlap ends and both sides get Exit.
            mover.transform.position = new Vector3(5f, 0f, 0f);
            EngineHost.Tick();
            Assert.Equal("Exit mover", zoneLog.events[zoneLog.events.Count - 1]);
            Assert.Equal("Exit zone", moverLog.events[moverLog.events.Count - 1]);

            int count = zoneLog.events.Count;
            EngineHost.Tick();
            Assert.Equal(count, zoneLog.events.Count);
        }

        [Fact]
        public void LayersTheMatrixKeepsApartNeverPairAndAMoveIntoSuchALayerExits()
        {
            EngineHost.Reset();
            SphereCollider zone = Sphere("zone", Vector3.zero, 1f);
            zone.isTrigger = true;
            zone.gameObject.layer = 20;
            PhysicsTriggerLog zoneLog = zone.gameObject.AddComponent<PhysicsTriggerLog>();
            SphereCollider mover = Sphere("mover", new Vector3(0.5f, 0f, 0f), 0.5f);
            mover.gameObject.AddComponent<Rigidbody>().isKinematic = true;
            mover.gameObject.layer = 21;
            // The mover already overlaps the zone, so only this ignored pair keeps events away. It
            // is set as 21, 20 and read back as 20, 21, so the matrix is symmetric.
            Physics.IgnoreLayerCollision(21, 20);
            try
            {
                Assert.True(Physics.GetIgnoreLayerCollision(20, 21));
                Assert.False(Physics.GetIgnoreLayerCollision(20, 20));
                EngineHost.Tick();
                Assert.Empty(zoneLog.events);

                // Layer 22 isn't ignored against 20, so the still-overlapping pair enters on the
                // next tick.
                mover.gameObject.layer = 22;
                EngineHost.Tick();
                Assert.Equal(new[] { "Enter mover" }, zoneLog.events);

                // Moving back into an ignored layer ends the pair with Exit rather than dropping
                // it silently.
                mover.gameObject.layer = 21;
                EngineHost.Tick();
                Assert.Equal(new[] { "Enter mover", "Exit mover" }, zoneLog.events);
            }
            finally
            {
                // Restores the shared matrix so that later tests in the collection don't find
                // layers 20 and 21 ignored.
                Physics.IgnoreLayerCollision(20, 21, false);
            }
            Assert.False(Physics.GetIgnoreLayerCollision(21, 20));
        }

        [Fact]
        public void TriggerNeedsARigidbodyOnOneSide()
        {
            EngineHost.Reset();
            SphereCollider zone = Sphere("zone", Vector3.zero, 1f);
            zone.isTrigger = true;
            PhysicsTriggerLog zoneLog = zone.gameObject.AddComponent<PhysicsTriggerLog>();
            // The wall overlaps the trigger (centres 0.5 apart) but neither object has a
            // rigidbody, so the tick reports nothing.
            Sphere("wall", new Vector3(0.5f, 0f, 0f), 0.5f);

            EngineHost.Tick();
            Assert.Empty(zoneLog.events);
        }

        [Fact]
        public void RaycastHitsTheNearestColliderInTheMask()
        {
            EngineHost.Reset();
            Sphere("back", new Vector3(0f, 0f, 10f), 1f);
            Sphere("front", new Vector3(0f, 0f, 5f), 1f);
            SphereCollider hidden = Sphere("hidden", new Vector3(0f, 0f, 2f), 0.5f);
            hidden.gameObject.layer = 8;

            RaycastHit hit;
            // The mask clears bit 8, skipping hidden, so the ray meets front's near surface at z =
            // 5 - 1 = 4: distance 4 and point (0, 0, 4).
            Assert.True(Physics.Raycast(new Ray(Vector3.zero, Vector3.forward), out hit, 100f, ~(1 << 8)));
            Assert.Equal("front", hit.collider.name);
            Assert.Equal(4f, hit.distance, 3);
            Assert.Equal(new Vector3(0f, 0f, 4f), hit.point);
            Assert.Same(hit.collider.transform, hit.transform);

            Assert.True(Physics.Raycast(new Ray(Vector3.zero, Vector3.forward), out hit, 100f, Physics.AllLayers));
            Assert.Equal("hidden", hit.collider.name);

            // A length of 3.5 stops short of front at 4, and hidden is masked out, so nothing is
            // hit.
            Assert.False(Physics.Raycast(new Ray(Vector3.zero, Vector3.forward), out hit, 3.5f, ~(1 << 8)));
            Assert.False(Physics.Raycast(new Ray(Vector3.zero, Vector3.back), out hit, 100f, Physics.AllLayers));
        }

        [Fact]
        public void RaycastHitsAScaledBox()
        {
            EngineHost.Reset();
            BoxCollider floor = new GameObject("floor").AddComponent<BoxCollider>();
            floor.transform.position = new Vector3(0f, -1f, 0f);
            // Size 1 scaled by 2 on y spans y = -2 to 0, so the ray from y = 10 meets the top face
            // after 10 units with an upward normal.
            floor.transform.localScale = new Vector3(100f, 2f, 100f);

            RaycastHit hit;
            Assert.True(Physics.Raycast(new Ray(new Vector3(3f, 10f, 4f), Vector3.down), out hit, 1000f, Physics.AllLayers));
            Assert.Equal("floor", hit.collider.name);
            Assert.Equal(10f, hit.distance, 3);
            Assert.Equal(Vector3.up, hit.normal);
        }
    }
}
