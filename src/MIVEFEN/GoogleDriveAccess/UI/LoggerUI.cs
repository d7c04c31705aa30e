/*
 * Empty UI MonoBehaviour that adds no behaviour of its own.
 */
using UnityEngine;

namespace MIVEFEN.GoogleDriveAccess.UI
{
    public class LoggerUI : MonoBehaviour
    {
    }
}
