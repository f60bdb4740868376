using UnityEngine;

namespace UnityCustom
{
  /// <summary>
  /// Asset holding one mesh, so a pack can load the mesh as a standalone resource.
  /// </summary>
  public class MeshHolder : ScriptableObject
  {
    [SerializeField]
    private Mesh m_mesh;

    public Mesh Mesh
    {
      get { return m_mesh; }
    }
  }
}
