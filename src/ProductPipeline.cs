using System.Collections.Generic;

/// <summary>
/// A production line: its ProductPipeline row and how far it has advanced.
/// </summary>
public class ProductPipeline
{
    public string id;
    public Dictionary<string, string> tmpl;
    public int advance = 1;

    public ProductPipeline(string id)
    {
        this.id = id;
        tmpl = GameData.getRecord("ProductPipeline", id);
    }

    public void Advance()
    {
        advance++;
        UIMain.instance.unlockEffect.Play(id, advance);
    }
}
