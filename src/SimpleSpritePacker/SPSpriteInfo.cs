/*
 * Pairs a source asset with the sprite made from it, giving a name and size for whichever is set,
 * and sorts entries by name.
 */
using System;
using UnityEngine;

namespace SimpleSpritePacker {
    [Serializable]
    public class SPSpriteInfo : IComparable<SPSpriteInfo> {
        public UnityEngine.Object source;
        public Sprite targetSprite;

        /// <summary>
        /// The target sprite's name takes priority over the source's; with neither set, the name is
        /// empty.
        /// </summary>
        public string name {
            get {
                if (targetSprite != null)
                    return targetSprite.name;
                if (source != null)
                    return source.name;
                return string.Empty;
            }

        }

        /// <summary>
        /// Prefers the source, unlike name. If the source is neither a Texture2D nor a Sprite, the
        /// size is zero without checking targetSprite.
        /// </summary>
        public Vector2 sizeForComparison {
            get {
                if (source != null) {
                    if (source is Texture2D) {
                        return new Vector2((source as Texture2D).width, (source as Texture2D).height);
                    } else if (source is Sprite) {
                        return (source as Sprite).rect.size;
                    }
                } else if (targetSprite != null) {
                    return targetSprite.rect.size;
                }
                return Vector2.zero;
            }
        }

        public int CompareTo(SPSpriteInfo other) {
            // Uses culture-sensitive string comparison on name, and throws if other is null.
            return name.CompareTo(other.name);
        }
    }
}
