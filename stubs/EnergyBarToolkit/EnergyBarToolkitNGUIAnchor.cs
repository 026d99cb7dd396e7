// Stand-in for Energy Bar Toolkit's EnergyBarToolkitNGUIAnchor (the toolkit is not available here): the NGUI widget a bar is anchored to; the game tints it through `color`.
public class EnergyBarToolkitNGUIAnchor : UIWidget
{
}
