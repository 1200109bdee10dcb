/*
 * Asset loaded from Resources by DEFAULT_ASSET_NAME; it only hands back the FancySettings
 * reference serialized into its private field.
 */
using UnityEngine;

namespace Fancy.Mob{

    /**
     * FancyMobLoader 用于 Resources 加载的设置。
     */
    public class FancyMobLoader : ScriptableObject{
        public const string DEFAULT_ASSET_NAME = "FancyMobLoader";

        [SerializeField]
        private FancySettings _settings;

        /**
         * 获取当前所使用的设置。
         */
        public FancySettings GetSettings () {
            return _settings;
        }
    }

}
