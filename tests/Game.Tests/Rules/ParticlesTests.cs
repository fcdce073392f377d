using UnityEngine;
using Xunit;

namespace Game.Tests.Rules
{
    // Zennerel_emitter with its particles, each fixed tick of the engine's loop.
    public class ParticlesTests
    {
        [Fact]
        public void ClearingIsReportedOnceWhenTheStoppedEmittersLastParticleDies()
        {
            GameObject proto = new GameObject("Spark");
            proto.AddComponent<tk2dSprite>();
            Zennerel_emitter emitter = new GameObject("Sparks").AddComponent<Zennerel_emitter>();
            emitter.EmmData.Duration = 10;
            emitter.PartData.sprite = new GameObject[] { proto };
            emitter.PartData.ParticleLife = new Vector2(5, 5);
            int cleared = 0;
            emitter.OnClearParticlesAction = () => cleared++;

            emitter.PlayEmitter();
            int most = 0;
            for (int i = 0; i < 30; i++)
            {
                PlayerLoop.RunFrame();
                most = Mathf.Max(most, emitter.CurrentParticleCount);
                // Not while it still emits or a particle lives.
                Assert.Equal(emitter.EmmData.state || emitter.CurrentParticleCount > 0 ? 0 : 1, cleared);
            }

            // One particle a tick, each living five ticks.
            Assert.Equal(5, most);
            Assert.Equal(1, cleared);
            Assert.Null(GameObject.Find("Spark_generated"));
        }
    }
}
