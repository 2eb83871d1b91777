/*
 * Scene-side view of an unmanaged ConnectionPoint, reached through the owning NodeBody and an
 * index. setup must run first because it stores the owner and index and creates the material
 * property block. Update refreshes the fluid material and the input and output particles. The
 * tooltip methods build the tooltip elements, cache them, and refresh the cached elements later.
 */
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.Serialization;
using UnityEngine.UIElements;

public class ConnectionPointBody : MonoBehaviour, TooltipProvider
{
    // Physical Properties
    [FormerlySerializedAs("pipeType")] public PipeType editorOnly_pipeType;
    
    /// <summary>
    /// The attributes keep values serialized under the names they give loading into these fields.
    /// </summary>
    [FormerlySerializedAs("connectionPointType")] public ConnectionPointType editorOnly_connectionPointType;
    
    [FormerlySerializedAs("fluidType")] public FluidPrototypeId editorOnly_fluidType;

    /// <summary>
    /// The owner and indexInOwner are set by setup and used on every lookup of the unmanaged point.
    /// </summary>
    [HideInInspector] public NodeBody owner;
    [HideInInspector] public int indexInOwner;

    public MeshRenderer fluidRenderer;
    public int fluidMatIndex;
    MaterialPropertyBlock contentsBlock;
    public ParticleSystem inputParticles, outputParticles;
    public Transform hologramArrow;

    /// <summary>
    /// Reads the point through the owner's node each time instead of caching the pointer.
    /// </summary>
    public unsafe ConnectionPoint* getConnectionPoint() {
        return owner.getNode()->getConnectionPoint(indexInOwner).p;
    }

    public unsafe void setup(NodeBody owner, int indexInOwner) {
        this.owner = owner;
        this.indexInOwner = indexInOwner;
        // Created once and reused by SetMaterial for every refresh.
        contentsBlock = new MaterialPropertyBlock();
        SetArrowVisability(false);

        var cp = getConnectionPoint();
        // Cache the scale so when the object's active/not active the scale doesn't change.
        float size = Constants.pipeTypeRadii[cp->pipeType] * 4;
        // The scale follows the pipe radius; a radius of 0.25 gives a uniform scale of 1.
        transform.localScale = new Vector3(size, size, size);
    }

    public bool CanConnectTo(ConnectionPointBody other)
    {
        if (other == this)
        {
            return false;
        }

        // Only this point's connection is checked, not whether the other point is free.
        return !IsAlreadyConnected();
    }

    public unsafe bool IsAlreadyConnected()
    {
        var cp = getConnectionPoint();
        return cp->connectedTo != null;
    }

    public void SetArrowVisability(bool visible)
    {
        if(hologramArrow == null) { return; }
        hologramArrow.gameObject.SetActive(visible);
    }

    public unsafe void Update() {
        ulong tickQuantum = 6;
        // Spreads work across frames: an object whose entity id mod 6 is 2 refreshes only on ticks
        // 2, 8, 14 and so on.
        if ((EntityId.ToULong(gameObject.GetEntityId()) % tickQuantum) != (PiperMain.p.game.world.data.currentTick % tickQuantum)) { return; }
        var cp = getConnectionPoint();
        bool connected = cp->connectedTo != null;
        // Inputs show the fluid they expect, and outputs and intermediates show what they
        // currently hold.
        SetMaterial(cp->connectionType == ConnectionPointType.Input ? cp->staticItemType : cp->currentItemType);
        // Intermediate points return after the material refresh without touching particles.
        if (cp->connectionType == ConnectionPointType.IntermediateConnection) { return; }
        if (inputParticles == null || outputParticles == null) { return; }
        // A connected point stops and clears both systems, so no particles linger at a pipe joint.
        if (connected) {
            inputParticles.Stop();
            inputParticles.Clear();
            outputParticles.Stop();
            outputParticles.Clear();
            return;
        }
        bool satisfied = cp->satisfied;
        switch(cp->connectionType) {
            case ConnectionPointType.Output: {
                // Outputs emit only while satisfied; inputs below emit whenever they are
                // unconnected.
                if (satisfied) {
                    SetParticleColor(cp->staticItemType);
                    outputParticles.Play();
                }
                else {
                    outputParticles.Stop();
                }
            } break;
            case ConnectionPointType.Input: {
                SetParticleColor(cp->staticItemType);
                inputParticles.Play();
            } break;
        }
        return;
    }

    public void SetMaterial(FluidPrototypeId iType) {
        if(fluidRenderer == null) { return; }
        // Takes only RGB from the fluid color, doubles it for emission and forces alpha to 1.
        Vector4 col = (Vector3)FluidPrototypes.instance[iType].color;
        col.x *= 2;
        col.y *= 2;
        col.z *= 2;
        col.w = 1;
        // Reads the renderer's current block first so other per-slot properties survive the
        // update.
        fluidRenderer.GetPropertyBlock(contentsBlock, fluidMatIndex);
        contentsBlock.SetFloat("_ScrollSpeed", 0);
        contentsBlock.SetVector("_EmissionColor", col);
        fluidRenderer.SetPropertyBlock(contentsBlock, fluidMatIndex);
    }

    public void SetParticleColor(FluidPrototypeId iType)
    {
        // hmmmm.... in theory we should update the particle initial when sattisfied vs not, 
        // but that would mean updating contents every tick not just creation atm. this is close to complete i think
        // it just feels bad for the users to see the thing no longer fluing when its empty
        var outputMain = outputParticles.main;
        // The main module and start color are structs, so the copies are modified and then
        // assigned back for the change to take effect.
        var outputStartColor = outputMain.startColor;
        var inputMain = inputParticles.main;
        var inputStartColor = inputMain.startColor;
        var col = (Vector4)(Vector3)FluidPrototypes.instance[iType].color;
        outputStartColor.color = col;
        inputStartColor.color = col;
        outputMain.startColor = outputStartColor;
        inputMain.startColor = inputStartColor;
    }

    /// <summary>
    /// Returns an empty list unless pipe connection tooltips are requested.
    /// </summary>
    unsafe public List<VisualElement> createTooltips(TooltipRequestTags requestedTags) {
        var result = new List<VisualElement>();
        if(!requestedTags.HasFlag(TooltipRequestTags.PipeConnection)) { return result; }
        var cp = getConnectionPoint();
        var node = cp->owner.p;
        var prop = node->owner.p;

        // Four prop cases count as base points: any end goal sink point, connection 0 of the first
        // node of HabPanel3, any UnpackerBooster input, and inputs on the Decrypter's first node.
        bool baseCPTooltip = prop->prototypeId == PropPrototypeId.EndGoalSink;
        bool habPanel3 = prop->prototypeId == PropPrototypeId.HabPanel3 && node == prop->getNode(0).p && indexInOwner == 0;
        bool unpackerBooster = prop->prototypeId == PropPrototypeId.UnpackerBooster && cp->connectionType == ConnectionPointType.Input;
        bool decrypter = prop->prototypeId == PropPrototypeId.Decrypter && node == prop->getNode(0).p && cp->connectionType == ConnectionPointType.Input;
        bool baseCP = baseCPTooltip || habPanel3 || unpackerBooster || decrypter;
        cpTooltip = ConnectionPointTooltip.Create(cp->getHandleToSelf(), baseCP, baseCPTooltip, decrypter);
        result.Add(cpTooltip);

        // The cached fluid list is reset each build, so updateTooltips never refreshes an element
        // left over from an earlier hover.
        fluidListTooltip = null;
        if (baseCPTooltip) {
            fluidListTooltip = EndGoalSinkBehaviour.BuildFluidListTooltip();
            result.Add(fluidListTooltip);
        } else if (unpackerBooster) {
            fluidListTooltip = UnpackerBoosterBehaviour.BuildFluidListTooltip();
            result.Add(fluidListTooltip);
        } else if (decrypter) {
            fluidListTooltip = DecrypterBehavior.BuildFluidListTooltip();
            result.Add(fluidListTooltip);
        }
        else if (!baseCP && prop->prototypeId != PropPrototypeId.HabPanel3 && cp->connectionType == ConnectionPointType.Input && cp->staticItemType != FluidPrototypeId.None)
        {
            // Any other input point with a fixed fluid gets a plain fluid info tooltip; HabPanel3
            // points are excluded from this case entirely.
            result.Add(FluidInfoTooltip.Create(cp->staticItemType));
        }
        return result;
    }

    /// <summary>
    /// Cached by createTooltips and refreshed by updateTooltips.
    /// </summary>
    ConnectionPointTooltip cpTooltip;
    TooltipElement fluidListTooltip;
    unsafe public void updateTooltips(TooltipRequestTags requestedTags) {
        if (!requestedTags.HasFlag(TooltipRequestTags.PipeConnection)) { return; }
        var cp = getConnectionPoint();
        cpTooltip?.Update(cp->getHandleToSelf());

        // A fluid list exists only for the sink, booster and decrypter cases, so the final branch
        // below handles the sink.
        if (fluidListTooltip != null) {
            var prop = cp->owner.p->owner.p;
            if (prop->prototypeId == PropPrototypeId.UnpackerBooster) {
                UnpackerBoosterBehaviour.UpdateFluidListTooltip(fluidListTooltip, cp);
            } else if (prop->prototypeId == PropPrototypeId.Decrypter) {
                DecrypterBehavior.UpdateFluidListTooltip(fluidListTooltip, cp);
            } else {
                EndGoalSinkBehaviour.UpdateFluidListTooltip(fluidListTooltip, cp);
            }
        }
    }
}
