/// <summary>
/// Avatar groups four cosmetic slots (skin, hat, eye and clothes), and each slot holds an id string
/// plus its own set of named parts. Every part is a PartPath holding a path string and a name
/// string. Each nested object is created by a field initializer, so a new Avatar has no null slots
/// or parts, but all of its strings start out null. These are plain data classes with no methods.
/// </summary>
public class Avatar
{
    public Avatar_Skin skin = new Avatar_Skin();
    public Avatar_Hat hat = new Avatar_Hat();
    public Avatar_Eye eye = new Avatar_Eye();
    public Avatar_Clothes clothes = new Avatar_Clothes();
}

public class Avatar_Skin
{
    public string id;
    public SkinParts parts = new SkinParts();
}

public class SkinParts
{
    public PartPath body = new PartPath();
    public PartPath arm = new PartPath();
    public PartPath leg = new PartPath();
}

public class Avatar_Hat
{
    public string id;
    public HatParts parts = new HatParts();
}

public class HatParts
{
    public PartPath hat = new PartPath();
    public PartPath helmet = new PartPath();
}

public class Avatar_Eye
{
    public string id;
    public EyeParts parts = new EyeParts();
}

public class EyeParts
{
    public PartPath eye = new PartPath();
    public PartPath eyebrow = new PartPath();
}

public class Avatar_Clothes
{
    public string id;
    public ClothesParts parts = new ClothesParts();
}

public class ClothesParts
{
    public PartPath shirt = new PartPath();
    public PartPath pants = new PartPath();
    public PartPath sleeve = new PartPath();
    public PartPath shoe = new PartPath();
    public PartPath front = new PartPath();
    public PartPath back = new PartPath();
}

/// <summary>
/// Holds only the two strings of one part; nothing here checks or fills them.
/// </summary>
public class PartPath
{
    public string path;
    public string name;
}
