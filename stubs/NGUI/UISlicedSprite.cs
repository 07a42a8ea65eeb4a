// NGUI replacement: a sprite drawn in nine slices; here it keeps the same state as a sprite.
public class UISlicedSprite : UISprite
{
}
