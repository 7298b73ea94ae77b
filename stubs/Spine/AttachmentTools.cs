// Stands in for spine-unity's AttachmentTools extensions (Spine.Unity.Modules.AttachmentTools):
// attachments made from sprites and atlas regions, remapped clones, skin entries.
using UnityEngine;

namespace Spine.Unity.Modules.AttachmentTools
{
    public static class AttachmentCloneExtensions
    {
        // The clone keeps the original's name and settings and shows the sprite instead.
        public static Attachment GetRemappedClone(this Attachment o, Sprite sprite, Material sourceMaterial, bool premultiplyAlpha = true)
        {
            RegionAttachment clone = ((RegionAttachment)o).Copy();
            if (sprite != null) clone.Path = sprite.name;
            return clone;
        }
    }

    public static class AttachmentRegionExtensions
    {
        public static RegionAttachment ToRegionAttachmentPMAClone(this Sprite sprite, Shader shader, TextureFormat textureFormat)
        {
            return new RegionAttachment(sprite.name);
        }

        public static RegionAttachment ToRegionAttachment(this AtlasRegion region, string attachmentName, float scale)
        {
            RegionAttachment attachment = new RegionAttachment(attachmentName);
            attachment.Path = region.name;
            return attachment;
        }

        public static void SetPositionOffset(this RegionAttachment attachment, Vector3 offset)
        {
            attachment.X = offset.x;
            attachment.Y = offset.y;
        }
    }

    public static class SkinUtilities
    {
        public static void SetAttachment(this Skin skin, int slotIndex, string keyName, Attachment attachment)
        {
            skin.AddAttachment(slotIndex, keyName, attachment);
        }
    }
}
