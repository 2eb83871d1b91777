/*
 * Runs individual scripts on bare GameObjects. The tests call their lifecycle methods by
 * SendMessage and fake key presses by filling Input.keysDown around each Update. They cover
 * particle events, animation state stepping, highlighting, billboards, OBJ mesh parsing, object
 * pooling, light toggling and hologram materials. Only the pool test needs Scene.Start, for the
 * game's free-list object.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class EngineScriptTests
{
    [Fact]
    public void ParticleEventsStartStopAndClearTheirSystems()
    {
        var events = new GameObject("events").AddComponent<AnimationParticleEvent>();
        events.systems = new[] { new GameObject().AddComponent<ParticleSystem>(), new GameObject().AddComponent<ParticleSystem>() };
        bool[] playing() => events.systems.Select(s => s.isPlaying).ToArray();
        // StartParticle(1) starts only system 1, and after StartParticles, StopParticle(0) leaves
        // only system 1 playing. Stopping and clearing leaves nothing playing and no particles.
        // Index 2 goes straight into the two-element array and throws.
        events.StartParticle(1);
        Assert.Equal(new[] { false, true }, playing());
        events.StartParticles();
        events.StopParticle(0);
        Assert.Equal(new[] { false, true }, playing());
        events.StopParticles();
        events.ClearParticles();
        Assert.Equal(0, events.systems.Sum(s => s.particleCount + (s.isPlaying ? 1 : 0)));
        Assert.Throws<IndexOutOfRangeException>(() => events.StartParticle(2));
    }

    [Fact]
    public void AnimationStatesStepWithEAndQAndStayWithinTheFour()
    {
        var go = new GameObject("animated");
        var animator = go.AddComponent<Animator>();
        go.AddComponent<AnimationTestController>();
        // Encodes the animator flags as a 0/1 string in the order constructed, connected,
        // satisfied.
        string flags() => string.Concat(new[] { "constructed", "connected", "satisfied" }.Select(f => animator.GetBool(f) ? 1 : 0));
        // A key is held for just the one Update it is sent with.
        void frame(KeyCode key) { Input.keysDown.Add(key); go.SendMessage("Update"); Input.keysDown.Clear(); }
        var log = Scene.Log(() =>
        {
            go.SendMessage("Awake");
            go.SendMessage("Start");
            Assert.Equal("000", flags());
            frame(KeyCode.E);
            Assert.Equal(("100", 1f), (flags(), animator.GetFloat("constructionDirection")));
            frame(KeyCode.E);
            Assert.Equal("110", flags());
            frame(KeyCode.E);
            frame(KeyCode.E);
            Assert.Equal("111", flags());
            frame(KeyCode.Q);
            Assert.Equal(("110", -1f), (flags(), animator.GetFloat("constructionDirection")));
            frame(KeyCode.Q);
            frame(KeyCode.Q);
            frame(KeyCode.Q);
            Assert.Equal("000", flags());
        });
        // The log holds one state per step: 0 after Awake and Start, then E climbs to 3 and stays
        // there, and Q falls back to 0 and stays there. constructionDirection is 1 on the way up
        // and -1 on the way down.
        Assert.Equal("0 1 2 3 3 2 1 0 0", string.Join(" ", log.Split('\n', StringSplitOptions.RemoveEmptyEntries)));
    }

    [Fact]
    public void HighlightTogglesItsChildObject()
    {
        var go = new GameObject("highlighted");
        var basic = go.AddComponent<BasicHighlight>();
        basic.highlightObject = new GameObject("highlight");
        IGetHighlighted highlighted = basic;
        // Called through the IGetHighlighted interface: the calls toggle the highlight child and
        // return the component's own GameObject.
        highlighted.HighlightOff();
        Assert.False(basic.highlightObject.activeSelf);
        highlighted.HighlightOn();
        Assert.True(basic.highlightObject.activeSelf);
        Assert.Same(go, highlighted.GetGameObject());
    }

    [Fact]
    public void BillboardFacesTheMainCameraAndNeedsOne()
    {
        Camera.main = new GameObject("camera").AddComponent<Camera>();
        Camera.main.transform.rotation = Quaternion.Euler(20, 130, 0);
        var billboard = new GameObject("billboard").AddComponent<Billboard>();
        billboard.gameObject.SendMessage("Awake");
        billboard.gameObject.SendMessage("LateUpdate");
        // With a main camera, LateUpdate turns the billboard to face along the camera's forward.
        // With Camera.main null, it keeps the default forward of (0,0,1).
        Scene.Near(Camera.main.transform.forward, billboard.transform.forward);

        Camera.main = null;
        var alone = new GameObject("alone").AddComponent<Billboard>();
        alone.gameObject.SendMessage("Awake");
        alone.gameObject.SendMessage("LateUpdate");
        Scene.Near(new Vector3(0, 0, 1), alone.transform.forward);
    }

    [Fact]
    public void ObjMeshFlipsZAndMakesFacesZeroBased()
    {
        var mesh = new ComplexPolygonMesh();
        mesh.loadFromObjString("v 1 2 3\nv 4 5.5 6\nv 0 0 0\nf 1 2 3\n");
        // OBJ vertex 2, (4, 5.5, 6), is read with z negated. The 1-based face indices 1 2 3 become
        // 0 1 2, and a non-numeric coordinate raises FormatException.
        Scene.Near(new Vector3(4, 5.5f, -6), mesh.vertices[1]);
        Assert.Equal(new short[] { 0, 1, 2 }, mesh.faces.Single());
        Assert.Throws<FormatException>(() => new ComplexPolygonMesh().loadFromObjString("v 1 x 3"));
    }

    [Fact]
    public void PoolReusesTheLastFreedObject()
    {
        // Destroyed pooled objects are parked, inactive, under the game's free-list object, so the
        // game must exist.
        var freeList = Scene.Start().game.freeListObject.transform;
        var prefab = new GameObject("pipe").AddComponent<PipeBody>();
        var pool = new GameObjectPool<PipeBody>();
        var parent = new GameObject("parent").transform;
        var pipe = pool.instantiate(prefab, parent);
        Assert.NotSame(prefab, pipe);
        Assert.Same(parent, pipe.transform.parent);
        pool.destroy(pipe);
        Assert.Equal((false, freeList), (pipe.gameObject.activeSelf, pipe.transform.parent));
        var other = new GameObject("other").transform;
        // The freed object comes back reactivated and moved under the new parent, rather than a
        // fresh clone.
        Assert.Same(pipe, pool.instantiate(prefab, other));
        Assert.Equal((true, other), (pipe.gameObject.activeSelf, pipe.transform.parent));
    }

    [Fact]
    public void WTogglesTheActiveChildLights()
    {
        var helper = new GameObject("lights").AddComponent<LightTestHelper>();
        Light light(bool active)
        {
            var go = new GameObject("light");
            go.transform.SetParent(helper.transform);
            go.SetActive(active);
            var l = go.AddComponent<Light>();
            l.enabled = false;
            return l;
        }
        var lights = new[] { light(true), light(true), light(false) };
        string states() => string.Concat(lights.Select(l => l.enabled ? 1 : 0));
        helper.gameObject.SendMessage("Start");
        // Start enables only the lights on active children, so the third one stays off. W held
        // across two Updates switches them off and then back on.
        Assert.Equal("110", states());
        Input.keysDown.Add(KeyCode.W);
        helper.gameObject.SendMessage("Update");
        Assert.Equal("000", states());
        helper.gameObject.SendMessage("Update");
        Input.keysDown.Clear();
        Assert.Equal("110", states());
    }

    [Fact]
    public void HologramColoursEveryRendererInactiveOnesToo()
    {
        var hologram = new GameObject("hologram").AddComponent<PlatformHologram>();
        (hologram.goodMaterial, hologram.errorMaterial) = (new Material(), new Material());
        var hidden = new GameObject("hidden");
        hidden.transform.SetParent(hologram.transform);
        hidden.SetActive(false);
        // One renderer sits on an inactive child, so Awake must also collect inactive renderers
        // for setError to reach both.
        var renderers = new[] { hologram.gameObject.AddComponent<MeshRenderer>(), hidden.AddComponent<MeshRenderer>() };
        hologram.gameObject.SendMessage("Awake");
        hologram.setError(true);
        Assert.All(renderers, r => Assert.Same(hologram.errorMaterial, r.material));
        hologram.setError(false);
        Assert.All(renderers, r => Assert.Same(hologram.goodMaterial, r.material));
    }
}
