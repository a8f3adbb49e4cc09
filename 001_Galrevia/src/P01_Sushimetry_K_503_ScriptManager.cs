/// <summary>
/// Sushimetry 503 for the loose sushi pieces of P01_Sushimetry_K_SushiScript. Their shape list
/// has the same shapes in the same order as the prototype's, so a piece is served as the same
/// shape of the 503 game.
/// </summary>
public class P01_Sushimetry_K_503_ScriptManager : P01_Sushimetry_K_503_ScriptManager_Proto
{
    public void GenerateSushiInBowl(P01_Sushimetry_K_SushiScript.ShapeType in_shapeType, int in_spriteID)
    {
        GenerateSushiInBowl((P01_Sushimetry_K_SushiScript_Proto.ShapeType)(int)in_shapeType, in_spriteID);
    }
}
