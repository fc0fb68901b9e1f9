// J20: degradation settings, criteria against the device profile, and the degradable components.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace RoyalBall.Tests
{
    /// <summary>A script that takes a grade, as a degradable script's target does.</summary>
    public class GradedScript : MonoBehaviour, IDegradable
    {
        public System.Collections.Generic.List<Gradation> grades = new System.Collections.Generic.List<Gradation>();
        public void Degrade(Gradation gradation) { grades.Add(gradation); }
    }

    public class DegradationTests : GameTest
    {
        /// <summary>Sets a serialized field as the scene file would.</summary>
        static T Serialized<T>(T target, string field, object value) {
            for (Type t = target.GetType(); t != null; t = t.BaseType) {
                FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (f != null) { f.SetValue(target, value); return target; }
            }
            throw new ArgumentException(field);
        }

        static T Degradable<T>(GameObject go, DegradationMode mode, params string[] levels) where T : DegradableObject {
            T d = go.AddComponent<T>();
            d.auto = true;
            d.degradationMode = mode;
            d.criteria = new Degradation_Criteria();
            return Serialized(d, "_levels", levels);
        }

        static Degradation_Factor Factor(Degradation_Factor.Factor factor, Degradation_Factor.Comparitive check, object parameter) {
            var f = new Degradation_Factor { factor = factor };
            f.check = check;
            f.parameter = parameter;
            return f;
        }

        static Degradation_Criteria Criteria(Gradation manual, params Degradation_Factor[] factors) {
            var c = new Degradation_Criteria(manual);
            foreach (Degradation_Factor f in factors) { c.Add(); c[c.Length - 1] = f; }
            return c;
        }

        /// <summary>
        /// A ballroom as a scene would hold it: the princess's gown mesh takes the global grade and goes
        /// with her at Low; the veil's second material is Low; the sparkles follow the device's memory;
        /// the bird's script is told High.
        /// </summary>
        static void Ballroom() {
            var kit = new SceneKit();
            Transform princess = kit.Object("Princess").transform;
            GameObject gown = kit.Add<SkinnedMeshRenderer>("Gown", princess).gameObject;
            DegradableMesh mesh = Degradable<DegradableMesh>(gown, DegradationMode.UseGlobal, "Gown", "Gown", "Gown");
            Serialized(Serialized(Serialized(mesh, "hierarchy", "Gown/Body"), "root", princess), "destroyLevel", 0);
            MeshRenderer veil = kit.Add<MeshRenderer>("Veil");
            veil.sharedMaterials = new[] { new Material { name = "Lace" }, new Material { name = "Tulle" } };
            Degradable<DegradableMaterial>(veil.gameObject, DegradationMode.AssumeLowest, "Veil_LO", "Veil_MED", "Veil_HI").materialID = 1;
            Degradable<DegradableGameObject>(kit.Object("Sparkle Spot"), DegradationMode.BasedOnCriteria, "Sparkles", "Sparkles", "Sparkles").criteria =
                Criteria(Gradation.Low, Factor(Degradation_Factor.Factor.MEMORY, Degradation_Factor.Comparitive.G_EQUAL, 1024));
            GradedScript bird = kit.Add<GradedScript>("Bird");
            Degradable<DegradableScript>(bird.gameObject, DegradationMode.AssumeHighest).script = bird;
        }

        [Fact]
        public void J20_Degradation() {
            Degradation.Initialize();
            Assert.Equal(Gradation.Medium, Degradation.mesh);
            Assert.Equal(Gradation.Medium, Degradation.material);
            Assert.Equal(2, QualitySettings.GetQualityLevel());
            Engine.RegisterScene("Ballroom", Ballroom);
            Start("Ballroom");
            Run("wait 0.1");
            // The settings' copy is gone, as is the copy the mesh was taken from.
            Assert.Null(GameObject.Find("Degradation_System_Utility(Clone)"));
            Assert.DoesNotContain(Engine.Objects, g => g.name.StartsWith("$_TEMP_"));
            SkinnedMeshRenderer gown = GameObject.Find("Princess/Gown").GetComponent<SkinnedMeshRenderer>();
            Renderer veil = GameObject.Find("Veil").renderer;
            Transform spot = GameObject.Find("Sparkle Spot").transform;
            GradedScript bird = Find<GradedScript>();
            Assert.Equal("Gown_MED", gown.sharedMesh.name);
            Assert.Equal(new[] { "Lace (Instance)", "Veil_LO" }, veil.materials.Select(m => m.name));
            Assert.Equal("Sparkles", spot.GetChild(0).name);
            Assert.Equal(new[] { "Burst", "Glow" }, spot.GetChild(0).Cast<Transform>().Select(t => t.name));
            Assert.Equal(new[] { Gradation.High }, bird.grades);

            gown.GetComponent<DegradableMesh>().SetGrade(Gradation.High);
            veil.GetComponent<DegradableMaterial>().SetGrade(Gradation.Medium);
            spot.GetComponent<DegradableGameObject>().SetGrade(Gradation.Medium);
            bird.GetComponent<DegradableScript>().SetGrade(Gradation.Low);
            Assert.Equal("Gown_HI", gown.sharedMesh.name);
            Assert.Equal(new[] { "Lace (Instance)", "Veil_MED" }, veil.materials.Select(m => m.name));
            Assert.Equal(new[] { "Burst" }, spot.GetChild(1).Cast<Transform>().Select(t => t.name));
            Assert.Equal(Vector3.zero, spot.GetChild(1).localPosition);
            Assert.Equal(new[] { Gradation.High, Gradation.Low }, bird.grades);
            // At or below its destroy level the mesh takes its whole root with it.
            gown.GetComponent<DegradableMesh>().SetGrade(Gradation.Low);
            Run("wait 0.1");
            Assert.Null(GameObject.Find("Princess"));
        }

        [Fact]
        public void FactorsAndCriteriaAgainstTheDeviceProfile() {
            SystemInfo.device = new DeviceProfile { deviceModel = "Tablet X", systemMemorySize = 1024, supportsGyroscope = false,
                cameras = new[] { new WebCamDevice("Back", false) } };
            var M = Degradation_Factor.Factor.MEMORY;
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
            Assert.False(Factor(D, Degradation_Factor.Comparitive.LESS, "Tablet X"));
            // Bool factors test equality whatever the check says.
            Assert.False(Factor(Degradation_Factor.Factor.HAS_GYRO, Degradation_Factor.Comparitive.IS, true));
            Assert.True(Factor(Degradation_Factor.Factor.HAS_GYRO, Degradation_Factor.Comparitive.GREATER, false));
            Assert.False(Factor(Degradation_Factor.Factor.HAS_FORWARD_FACING_CAMERA, Degradation_Factor.Comparitive.IS, true));
            Assert.True(Factor(Degradation_Factor.Factor.HAS_REAR_FACING_CAMERA, Degradation_Factor.Comparitive.IS, true));
            Assert.False(new Degradation_Factor());
            Assert.False((Degradation_Factor)null);

            Degradation_Factor rich = Factor(M, Degradation_Factor.Comparitive.G_EQUAL, 1024), poor = Factor(M, Degradation_Factor.Comparitive.LESS, 512);
            Assert.Equal(Gradation.Medium, (Gradation)Criteria(Gradation.Medium));
            Assert.Equal(Gradation.High, (Gradation)Criteria(Gradation.Medium, rich));
            Assert.Equal(Gradation.Low, (Gradation)Criteria(Gradation.Medium, rich, poor));
            // Additional criteria: none is High whatever the manual grade; one failing factor is Low.
            Assert.Throws<NullReferenceException>(() => Degradation.GradeBasedOnAdditionalCriteria(null));
            Assert.Equal(Gradation.High, Degradation.GradeBasedOnAdditionalCriteria(Criteria(Gradation.Low)));
            Assert.Equal(Gradation.High, Degradation.GradeBasedOnAdditionalCriteria(Criteria(Gradation.Low, rich)));
            Assert.Equal(Gradation.Low, Degradation.GradeBasedOnAdditionalCriteria(Criteria(Gradation.High, poor, rich)));
            // The factor reads the phone each time: on a phone with less memory it passes.
            SystemInfo.device = new DeviceProfile { systemMemorySize = 256 };
            Assert.True(poor);
        }

        [Fact]
        public void DataIndexersAndTheirBadKey() {
            var data = new Degradation_Data(Gradation.Low, Gradation.Medium, Gradation.High, Gradation.NONE, 1);
            Assert.Equal(new[] { Gradation.Low, Gradation.Medium, Gradation.High, Gradation.NONE },
                new[] { "mesh", "material", "ui", "scripts" }.Select(k => data[k]));
            Assert.Throws<Exception>(() => data["quality"]);
            Degradation_Data_Dynamic dynamic = data.MakeDynamic();
            dynamic["ui"] = Criteria(Gradation.Medium);
            Assert.Equal(Gradation.Medium, dynamic.ui);
            Assert.Equal(Gradation.High, dynamic.mesh);
            Assert.Equal(Gradation.NONE, ((Degradation_Data)dynamic)["ui"]);
            Assert.True(dynamic.ContainsKey("scripts"));
            Assert.False(dynamic.ContainsKey("quality"));
            Assert.Throws<Exception>(() => dynamic["quality"]);
            Assert.Throws<Exception>(() => dynamic["quality"] = Criteria(Gradation.Low));
            Degradation_Data simple = dynamic.MakeSimple();
            Assert.Equal(1, simple.quality);
            Assert.Equal(Gradation.NONE, simple["ui"]);
        }

        [Fact]
        public void DegradableScriptWithoutIDegradable() {
            Engine.RegisterScene("Clock", () => {
                var kit = new SceneKit();
                FPSSet clock = kit.Add<FPSSet>("Clock");
                Degradable<DegradableScript>(clock.gameObject, DegradationMode.AssumeMedium).script = clock;
            });
            Start("Clock");
            Assert.Contains(Engine.exceptions, e => e.Message.Contains("must implement interface IDegradable"));
            Assert.Throws<Exception>(() => Find<DegradableScript>().SetGrade(Gradation.High));
        }
    }
}
