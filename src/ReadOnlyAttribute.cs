using UnityEngine;
using System;

#if UNITY_EDITOR
using UnityEditor;
#endif

// для отображения (только на чтение) в инспекторе переменных
[AttributeUsage(AttributeTargets.Field, Inherited = true)]
public class ReadOnlyAttribute : PropertyAttribute 
{
}
