/*
 * Changes what a Spine skeleton draws, either by adding a new region attachment to a skin at a
 * named slot or by switching to a named skin, through one lazily created instance. The two
 * attachment overloads follow the same sequence: build the attachment, recompute its offsets, add
 * it to the skin, apply the skin, reset to the setup pose, then ask Unity to unload unused assets.
 */
using UnityEngine;
using Spine;
using Spine.Unity;
using Spine.Unity.Modules.AttachmentTools;



public class SpineTool
{
    static private SpineTool instance = null;
    public static SpineTool Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new SpineTool();
            }
            return instance;
        }
    }

    /// <summary>
    /// 换装贴片
    /// </summary>
    /// <param name="skeleton">骨架</param>
    /// <param name="skin">骨架皮肤</param>
    /// <param name="sprite">要换的图片</param>
    /// <param name="slotName">插槽</param>
    /// <param name="attachmentName">附件</param>
    public void DressUp(Skeleton skeleton, Skin skin, Sprite sprite, string slotName, string attachmentName)
    {
        // Builds a premultiplied-alpha copy of the sprite using the Spine/Skeleton shader; the 1.5
        // scale reaches the vertices only after UpdateOffset recomputes them.
        RegionAttachment newHand = sprite.ToRegionAttachmentPMAClone(Shader.Find("Spine/Skeleton"), TextureFormat.RGBA32);
        newHand.SetScale(1.5f, 1.5f);
        newHand.UpdateOffset();

        int index = skeleton.FindSlotIndex(slotName);
        skin.AddAttachment(index, attachmentName, newHand);

        skeleton.SetSkin(skin);
        skeleton.SetToSetupPose();

        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// 换装贴片
    /// </summary>
    /// <param name="skeleton">骨架</param>
    /// <param name="skin">骨架皮肤</param>
    /// <param name="atlasAsset">骨架的图集</param>
    /// <param name="spriteName">要换的图片</param>
    /// <param name="slotName">插槽</param>
    /// <param name="attachmentName">附件</param>
    public void DressUp(Skeleton skeleton, Skin skin, SpineAtlasAsset atlasAsset, string spriteName, string attachmentName, string slotName)
    {
        // The argument order differs from the sprite overload: attachmentName comes before
        // slotName here.
        RegionAttachment newHand = atlasAsset.GetAtlas().FindRegion(spriteName).ToRegionAttachment("new hand", 0.01f);
        newHand.SetPositionOffset(Vector3.zero);
        newHand.Rotation = 0;
        newHand.UpdateOffset();

        int index = skeleton.FindSlotIndex(slotName);
        skin.AddAttachment(index, attachmentName, newHand);

        skeleton.SetSkin(skin);
        skeleton.SetToSetupPose();

        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// 换皮肤
    /// </summary>
    /// <param name="skeleton">骨架</param>
    /// <param name="skinName">皮肤名</param>
    public void DressUp(Skeleton skeleton, string skinName)
    {
        skeleton.SetSkin(skinName);
    }
}
