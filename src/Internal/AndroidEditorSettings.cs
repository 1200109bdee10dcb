/*
 * Serializable pair of text assets: an Android manifest and a Gradle template.
 */
using System;
using UnityEngine;

namespace Fancy.Mob.Internal{
    [Serializable]
    public class AndroidEditorSettings{
        public TextAsset manifest;
        public TextAsset gradleTemplate;
    }
}
