/*
 * When m_mergeOnStart is set, Start calls MergeMeshes once as the component starts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BakeMeshRuntime : MonoBehaviour
{
    public bool m_mergeOnStart = true;

    void Start()
    {
        if (m_mergeOnStart)
            MergeMeshes();
    }

    public void MergeMeshes()
    {
    }
}
