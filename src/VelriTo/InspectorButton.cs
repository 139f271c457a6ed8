/*
 * An empty marker attribute that carries no data or behaviour of its own.
 */
using System;
using UnityEngine;





namespace VelriTo {
    public class InspectorButton : Attribute {
        public InspectorButton() {
        }
    }
}
