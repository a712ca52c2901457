/*
 * Empty behaviour in the Survival namespace, with no fields or logic.
 */
using UnityEngine;

namespace Survival
{
    public class SurvivalDebugger : MonoBehaviour
    {

    }
}
