// Stands in for spine-runtimes' skeleton model (Spine namespace): no bones or meshes, only named
// slots, skins and attachments. A slot exists once it is looked up; its setup attachment has its name.
using System.Collections.Generic;

namespace Spine
{
    public class Skeleton
    {
        readonly List<Slot> slots = new List<Slot>();
        readonly Dictionary<string, Skin> skins = new Dictionary<string, Skin>();

        public Skin Skin { get; private set; }
        public float ScaleX { get; set; } = 1;
        public float A { get; set; } = 1;

        public Slot FindSlot(string slotName)
        {
            foreach (Slot slot in slots)
                if (slot.Data.Name == slotName) return slot;
            // An unknown name makes a new slot here, where Spine's FindSlot returns null.
            Slot made = new Slot(new SlotData(slots.Count, slotName));
            slots.Add(made);
            made.Attachment = GetAttachment(made.Data.Index, made.Data.AttachmentName);
            return made;
        }

        public int FindSlotIndex(string slotName)
        {
            // Never -1 here, unlike Spine, since a missing slot is made.
            return FindSlot(slotName).Data.Index;
        }

        public void SetSkin(string skinName)
        {
            // An unknown skin name makes an empty skin here, where Spine throws.
            if (!skins.TryGetValue(skinName, out Skin skin))
                skins[skinName] = skin = new Skin(skinName);
            SetSkin(skin);
        }

        public void SetSkin(Skin newSkin)
        {
            if (newSkin != null)
            {
                foreach (Slot slot in slots)
                {
                    if (slot.Attachment == null) continue;
                    Attachment attachment = newSkin.GetAttachment(slot.Data.Index, slot.Attachment.Name);
                    if (attachment != null) slot.Attachment = attachment;
                }
            }
            Skin = newSkin;
        }

        public void SetAttachment(string slotName, string attachmentName)
        {
            Slot slot = FindSlot(slotName);
            // A missing slot or attachment is made here, where Spine throws.
            slot.Attachment = attachmentName == null ? null : GetAttachment(slot.Data.Index, attachmentName);
        }

        public void SetToSetupPose()
        {
            foreach (Slot slot in slots)
                slot.Attachment = GetAttachment(slot.Data.Index, slot.Data.AttachmentName);
        }

        // The skin's attachment, else the default skin's, else a new placeholder kept in the default skin.
        Attachment GetAttachment(int slotIndex, string attachmentName)
        {
            Attachment attachment = Skin?.GetAttachment(slotIndex, attachmentName);
            if (attachment != null) return attachment;
            if (!skins.TryGetValue("default", out Skin defaultSkin))
                skins["default"] = defaultSkin = new Skin("default");
            attachment = defaultSkin.GetAttachment(slotIndex, attachmentName);
            if (attachment == null)
            {
                attachment = new RegionAttachment(attachmentName);
                defaultSkin.AddAttachment(slotIndex, attachmentName, attachment);
            }
            return attachment;
        }
    }

    public class SlotData
    {
        public SlotData(int index, string name)
        {
            Index = index;
            Name = name;
            AttachmentName = name;
        }

        public int Index { get; }
        public string Name { get; }
        public string AttachmentName { get; }
    }

    public class Slot
    {
        public Slot(SlotData data)
        {
            Data = data;
        }

        public SlotData Data { get; }
        public Attachment Attachment { get; set; }
    }

    public class Skin
    {
        readonly Dictionary<(int, string), Attachment> attachments = new Dictionary<(int, string), Attachment>();

        public Skin(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public void AddAttachment(int slotIndex, string name, Attachment attachment)
        {
            attachments[(slotIndex, name)] = attachment;
        }

        public Attachment GetAttachment(int slotIndex, string name)
        {
            attachments.TryGetValue((slotIndex, name), out Attachment attachment);
            return attachment;
        }
    }

    public abstract class Attachment
    {
        protected Attachment(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    // Path names the image the attachment shows (the sprite or atlas region it was made from).
    public class RegionAttachment : Attachment
    {
        public RegionAttachment(string name) : base(name)
        {
            Path = name;
        }

        public string Path { get; set; }
        public float X { get; set; }
        public float Y { get; set; }
        public float Rotation { get; set; }
        public float ScaleX { get; set; } = 1;
        public float ScaleY { get; set; } = 1;

        public void SetScale(float x, float y)
        {
            ScaleX = x;
            ScaleY = y;
        }

        // Nothing is drawn, so there are no vertex offsets to recompute.
        public void UpdateOffset()
        {
        }

        public RegionAttachment Copy()
        {
            return (RegionAttachment)MemberwiseClone();
        }
    }

    public class AtlasRegion
    {
        public AtlasRegion(string name)
        {
            this.name = name;
        }

        public string name;
    }

    public class Atlas
    {
        readonly Dictionary<string, AtlasRegion> regions = new Dictionary<string, AtlasRegion>();

        public AtlasRegion FindRegion(string name)
        {
            // An unknown name makes a region here, where Spine's FindRegion returns null.
            if (!regions.TryGetValue(name, out AtlasRegion region))
                regions[name] = region = new AtlasRegion(name);
            return region;
        }
    }
}
