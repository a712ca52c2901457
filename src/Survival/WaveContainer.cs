/*
 * Scene holder for an ordered array of waves, collected by a WaveGroup.
 */
using UnityEngine;

namespace Survival
{
    public class WaveContainer : MonoBehaviour
    {
        public Wave[] waves;
    }
}
