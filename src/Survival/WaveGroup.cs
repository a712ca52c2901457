/*
 * Scene holder listing wave containers in the order their waves are played.
 */
using UnityEngine;

namespace Survival
{
    public class WaveGroup : MonoBehaviour
    {
        public WaveContainer[] waveContainers;
    }
}
