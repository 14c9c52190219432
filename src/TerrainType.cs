/// <summary>
/// Surface kinds: Default at 0, then eight materials counting up from 1.
/// </summary>
public enum TerrainType
{
    Default = 0,
    Rock,
    MetalPipe,
    Powder,
    SheetMetal,
    Plywood,
    Tree,
    PlasticBarrel,
    Banner,
}
