/*
 * Abstract MonoBehaviour base for resource managers, holding a private reference to an
 * asynchronous resource loading manager.
 */
using UnityCustom.ResourcesManagement.AsyncResourcesLoading;
using UnityEngine;
using UnityEngine.Events;

namespace UnityCustom.ResourcesManagement
{
  /// <summary>
  /// Base resource manager.
  /// </summary>
  public abstract class IResourcesManager : MonoBehaviour
  {
    private AsyncResourcesLoadingManager m_asyncResourcesLoadingManager;
  }
}
