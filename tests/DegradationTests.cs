// J20: the example's Degradation scene, and the criteria against the device profile.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace RoyalBall.Tests
{
    public class DegradationTests : GameTest
    {
        /// <summary>
        /// Builds one device test. The parameter is typed by the factor: an int for MEMORY, a
        /// string for DEVICE_MODEL, a bool for the flag factors. The tests below use the factor
        /// directly as a bool, so its conversion checks it against the current SystemInfo.device.
        /// </summary>
        static Degradation_Factor Factor(Degradation_Factor.Factor factor, Degradation_Factor.Comparitive check, object parameter) {
            var f = new Degradation_Factor { factor = factor };
            f.check = check;
            f.parameter = parameter;
            return f;
        }

        /// <summary>
        /// Each factor takes a new empty slot and is then written into the last index, so the
        /// factors keep the order given. With no factors, the criteria holds only its manual grade.
        /// </summary>
        static Degradation_Criteria Criteria(Gradation manual, params Degradation_Factor[] factors) {
            var c = new Degradation_Criteria(manual);
            foreach (Degradation_Factor f in factors) { c.Add(); c[c.Length - 1] = f; }
            return c;
        }

        [Fact]
        public void J20_Degradation() {
            // The checks right after loading, before any wait, expect the scene to start at the
            // Medium mesh and material grades and quality level 2.
            Start("Degradation");
            Assert.Equal(Gradation.Medium, Degradation.mesh);
            Assert.Equal(Gradation.Medium, Degradation.material);
            Assert.Equal(2, QualitySettings.GetQualityLevel());
            // The cleanup of the temporary objects is only checked after a short wait.
            Run("wait 0.1");
            // The settings' copy is gone, as is the copy the mesh was taken from.
            Assert.Null(GameObject.Find("Degradation_System_Utility(Clone)"));
            Assert.DoesNotContain(Engine.Objects, g => g.name.StartsWith("$_TEMP_"));
            // These are the scene's objects as the Medium start leaves them. The veil's first
            // material slot stays an instance of Lace while its second shows the Veil_LO material,
            // Candles no longer exists, and the Bird script logs grade High.
            SkinnedMeshRenderer gown = GameObject.Find("Princess/Gown").GetComponent<SkinnedMeshRenderer>();
            Renderer veil = GameObject.Find("Veil").renderer;
            Transform spot = GameObject.Find("Sparkle Spot").transform;
            Assert.Equal("Gown_MED", gown.sharedMesh.name);
            Assert.Equal(new[] { "Lace (Instance)", "Veil_LO" }, veil.materials.Select(m => m.name));
            Assert.Equal(new[] { "Burst", "Glow" }, spot.Find("Sparkles").Cast<Transform>().Select(t => t.name));
            Assert.Null(GameObject.Find("Candles"));
            Assert.Contains("Bird takes grade High", Log);
            // The harmless mistake: a degradable script whose script is no IDegradable.
            Assert.Contains(Engine.exceptions, e => e.Message.Contains("must implement interface IDegradable"));
            Assert.Throws<Exception>(() => GameObject.Find("Clock").GetComponent<DegradableScript>().SetGrade(Gradation.High));

            // Each component is graded on its own here, so only its own object changes; no global
            // grade is touched.
            gown.GetComponent<DegradableMesh>().SetGrade(Gradation.High);
            veil.GetComponent<DegradableMaterial>().SetGrade(Gradation.Medium);
            spot.GetComponent<DegradableGameObject>().SetGrade(Gradation.Medium);
            GameObject.Find("Bird").GetComponent<DegradableScript>().SetGrade(Gradation.Low);
            Assert.Equal("Gown_HI", gown.sharedMesh.name);
            Assert.Equal(new[] { "Lace (Instance)", "Veil_MED" }, veil.materials.Select(m => m.name));
            // The test takes the spot's last child as the copy the Medium grade made: it holds
            // only Burst, placed at the spot's own origin.
            Transform medium = spot.Cast<Transform>().Last();
            Assert.Equal(new[] { "Burst" }, medium.Cast<Transform>().Select(t => t.name));
            Assert.Equal(Vector3.zero, medium.localPosition);
            Assert.Contains("Bird takes grade Low", Log);
            // At or below its destroy level the mesh takes its whole root with it.
            gown.GetComponent<DegradableMesh>().SetGrade(Gradation.Low);
            // The root is only checked after a wait.
            Run("wait 0.1");
            Assert.Null(GameObject.Find("Princess"));
        }

        [Fact]
        public void GlobalAndTypedCalls_PickOutTheirKind() {
            Start("Degradation");
            // The wait lets the scene's own grading finish before the test registers the three
            // components.
            Run("wait 0.1");
            SkinnedMeshRenderer gown = GameObject.Find("Princess/Gown").GetComponent<SkinnedMeshRenderer>();
            Renderer veil = GameObject.Find("Veil").renderer;
            DegradableGameObject spot = GameObject.Find("Sparkle Spot").GetComponent<DegradableGameObject>();
            Degradation.Add(gown.GetComponent<DegradableMesh>());
            Degradation.Add(veil.GetComponent<DegradableMaterial>());
            Degradation.Add(spot);
            // The arguments go to mesh, material and UI in that order, as the three asserts below
            // show.
            Degradation.SetGlobal(Gradation.High, Gradation.Medium, Gradation.Low);
            Assert.Equal("Gown_HI", gown.sharedMesh.name);
            Assert.Equal("Veil_MED", veil.materials[1].name);
            Assert.Equal(Gradation.Low, Degradation.ui);
            // Only the one registered DegradableGameObject comes back, not the mesh or material.
            Assert.Equal(new[] { spot }, Degradation.GetAllOfType<DegradableGameObject>());
            // Only materials step down one grade, so the veil's second slot goes from Veil_MED to
            // Veil_LO.
            Degradation.DegradeType<DegradableMaterial>();
            Assert.Equal("Veil_LO", veil.materials[1].name);
        }

        [Fact]
        public void FactorsAndCriteriaAgainstTheDeviceProfile() {
            // The one camera is not front facing, so the rear-camera factor passes and the forward
            // one fails.
            SystemInfo.device = new DeviceProfile { deviceModel = "Tablet X", systemMemorySize = 1024, supportsGyroscope = false,
                cameras = new[] { new WebCamDevice("Back", false) } };
            var M = Degradation_Factor.Factor.MEMORY;
            // Each row reads as "device memory CHECK value". For example, LESS 2048 is true
            // because 1024 < 2048, and G_EQUAL 2048 is false because 1024 < 2048.
            foreach (var (check, value, expected) in new[] {
                (Degradation_Factor.Comparitive.IS, 1024, true), (Degradation_Factor.Comparitive.IS, 512, false),
                (Degradation_Factor.Comparitive.IS_NOT, 1024, false), (Degradation_Factor.Comparitive.IS_NOT, 512, true),
                (Degradation_Factor.Comparitive.LESS, 1024, false), (Degradation_Factor.Comparitive.LESS, 2048, true),
                (Degradation_Factor.Comparitive.GREATER, 1024, false), (Degradation_Factor.Comparitive.GREATER, 512, true),
                (Degradation_Factor.Comparitive.L_EQUAL, 1024, true), (Degradation_Factor.Comparitive.L_EQUAL, 512, false),
                (Degradation_Factor.Comparitive.G_EQUAL, 1024, true), (Degradation_Factor.Comparitive.G_EQUAL, 2048, false) })
                Assert.True(expected == Factor(M, check, value), check + " " + value);
            var D = Degradation_Factor.Factor.DEVICE_MODEL;
            Assert.True(Factor(D, Degradation_Factor.Comparitive.IS, "Tablet X"));
            Assert.False(Factor(D, Degradation_Factor.Comparitive.IS, "Phone"));
            Assert.True(Factor(D, Degradation_Factor.Comparitive.IS_NOT, "Phone"));
            // On strings, LESS is false even for an equal model name.
            Assert.False(Factor(D, Degradation_Factor.Comparitive.LESS, "Tablet X"));
            // Bool factors test equality whatever the check says.
            Assert.False(Factor(Degradation_Factor.Factor.HAS_GYRO, Degradation_Factor.Comparitive.IS, true));
            // The gyro is false, so comparing with false passes even under GREATER.
            Assert.True(Factor(Degradation_Factor.Factor.HAS_GYRO, Degradation_Factor.Comparitive.GREATER, false));
            Assert.False(Factor(Degradation_Factor.Factor.HAS_FORWARD_FACING_CAMERA, Degradation_Factor.Comparitive.IS, true));
            Assert.True(Factor(Degradation_Factor.Factor.HAS_REAR_FACING_CAMERA, Degradation_Factor.Comparitive.IS, true));
            // A factor with default fields and a null factor both convert to false.
            Assert.False(new Degradation_Factor());
            Assert.False((Degradation_Factor)null);

            // On this 1024 MB device, rich passes (1024 >= 1024) and poor fails (1024 is not <
            // 512).
            Degradation_Factor rich = Factor(M, Degradation_Factor.Comparitive.G_EQUAL, 1024), poor = Factor(M, Degradation_Factor.Comparitive.LESS, 512);
            // Converting criteria gives the manual grade with no factors, High when all factors
            // pass, and Low as soon as one fails, so adding poor turns High into Low.
            Assert.Equal(Gradation.Medium, (Gradation)Criteria(Gradation.Medium));
            Assert.Equal(Gradation.High, (Gradation)Criteria(Gradation.Medium, rich));
            Assert.Equal(Gradation.Low, (Gradation)Criteria(Gradation.Medium, rich, poor));
            // Additional criteria: none is High whatever the manual grade; one failing factor is Low.
            Assert.Throws<NullReferenceException>(() => Degradation.GradeBasedOnAdditionalCriteria(null));
            // Here the manual grade is ignored: Low with no factors and Low with rich both give
            // High, while High with poor first gives Low.
            Assert.Equal(Gradation.High, Degradation.GradeBasedOnAdditionalCriteria(Criteria(Gradation.Low)));
            Assert.Equal(Gradation.High, Degradation.GradeBasedOnAdditionalCriteria(Criteria(Gradation.Low, rich)));
            Assert.Equal(Gradation.Low, Degradation.GradeBasedOnAdditionalCriteria(Criteria(Gradation.High, poor, rich)));
            // The factor reads the phone each time: on a phone with less memory it passes.
            SystemInfo.device = new DeviceProfile { systemMemorySize = 256 };
            // The same poor object now passes because 256 < 512.
            Assert.True(poor);
        }
    }
}
