/*
 * Declares an empty DailyQuestUI component with no fields or behaviour.
 */
using UnityEngine;
using Sysanex;
using LitJson;

public class DailyQuestUI : MonoBehaviour
{
    
}
