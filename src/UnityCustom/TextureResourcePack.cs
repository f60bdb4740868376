/*
 * Declares a texture pack as the generic TResourcePack over ResourcePackItem, adding no members.
 */
namespace UnityCustom
{
	public class TextureResourcePack : TResourcePack<ResourcePackItem>
	{
	}
}
