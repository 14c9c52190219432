public enum TerrainType
{
    /// <summary>
    /// Surface material, starting at 0.
    /// </summary>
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
