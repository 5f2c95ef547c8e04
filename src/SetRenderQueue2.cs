/*
 * On Awake, gives material i the render queue m_queues[i], stopping when the shorter of the two
 * arrays runs out.
 */
using UnityEngine;

[AddComponentMenu("Rendering/SetRenderQueue2")]
public class SetRenderQueue2 : MonoBehaviour
{
    [SerializeField]
    protected int[] m_queues = new int[]{3000};
  
    protected void Awake ()
    {
		Material[] mats = renderer.materials;
		for( int i = 0; i < mats.Length && i < m_queues.Length; i++ )
        {
			mats[i].renderQueue = m_queues[i];
 	    }
	}
}
