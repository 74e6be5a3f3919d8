/*
 * Tracks four things for each lesson slot: the character shown, the character whose assets are
 * loaded for it, the loaded prefab and the book-page texture. UpdateInteractionCharacterData must
 * run first, because it sizes the prefab and texture arrays. The path builders turn a load
 * character's first code unit into lowercase hex asset paths, loaders store their results through
 * SetLoaded and SetBookPage, and GetIsAllLoaded reports when every prefab slot is filled.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep
{
    using System;
    using UnityEngine;


    public class InteractionStepProxy : BaseProxy
    {
        public const string NAME = "InteractionStepProxy";

        /// <summary>
        /// Indexed in parallel with _loadCharacters. When a slot's two entries differ,
        /// CheckIsReuseInteraction reports true for that character.
        /// </summary>
        private string[] _characters;
        private string[] _loadCharacters;
        private GameObject[] _interactionPres;
        private Texture[] _interactionBookPages;

        public InteractionStepProxy() : base(NAME)
        {
        }

        protected override void OnRegistered()
        {
        }

        /// <summary>
        /// Keeps both arrays by reference and sizes the slot arrays from cs only, so reuseCs must
        /// be at least as long as cs or later lookups into it throw. A repeated call discards every
        /// prefab and texture stored earlier.
        /// </summary>
        public void UpdateInteractionCharacterData(string[] cs, string[] reuseCs)
        {
            _characters = cs;
            _loadCharacters = reuseCs;
            _interactionPres = new GameObject[_characters.Length];
            _interactionBookPages = new Texture[_characters.Length];
        }

        public string GetInterctionPrePath(int index)
        {
            // X4 pads to four hex digits and prints them in uppercase, which is why ToLower
            // follows. For example, "一" becomes 0x4E00, then 0x4e00, giving
            // z_0x4e00.seg/prefab/interaction_0x4e00.prefab. Only the first UTF-16 code unit is
            // used, and an empty string throws.
            string prefabName = string.Format("0x{0:X4}", (int) _loadCharacters[index][0]).ToLower();

            return $"z_{prefabName}.seg/prefab/interaction_{prefabName}.prefab";
        }

        public string GetDefaultInterctionPrePath()
        {
            string defaultCharacterPrefabName = "0x7259";

            return $"z_{defaultCharacterPrefabName}.seg/prefab/interaction_{defaultCharacterPrefabName}.prefab";
        }

        public string GetInterctionBookPagePath(int index)
        {
            string tex = string.Format("0x{0:X4}", (int) _loadCharacters[index][0]).ToLower();

            return $"z_{tex}.seg/texture/bookpage.png";
        }

        public GameObject GetInterctionPre(int index)
        {
            return _interactionPres[index];
        }

        public Texture GetInterctionBookPage(int index)
        {
            // Unlike GetInterctionPre, an out-of-range index returns null here instead of
            // throwing.
            if (index < 0 || index >= _interactionBookPages.Length)
            {
                return null;
            }
            return _interactionBookPages[index];
        }

        public void SetLoaded(int index, GameObject pre)
        {
            _interactionPres[index] = pre;
        }

        public void SetBookPage(int index, Texture pageTex)
        {
            _interactionBookPages[index] = pageTex;
        }

        public bool GetIsLoaded(int index)
        {
            return _interactionPres[index] != null;
        }

        /// <summary>
        /// Checks prefab slots only, so a missing book page never makes this false. With zero
        /// characters it returns true.
        /// </summary>
        public bool GetIsAllLoaded()
        {
            for (int i = 0; i < _interactionPres.Length; i++)
            {
                if (_interactionPres[i] == null)
                {
                    return false;
                }
            }
            return true;
        }

        public System.Type GetInteractionBlockType(int index)
        {
            string loadCharacter = _loadCharacters[index];

            // Fetches the bind proxy on every call. A load character missing from that table makes
            // the lookup throw KeyNotFoundException.
            InteractionBindProxy bindProxy = AppCore.Facade.GetProxy<InteractionBindProxy>(InteractionBindProxy.NAME);

            System.Type characterTest = bindProxy.GetCharacterBlockType(loadCharacter);          

            return characterTest;
        }

        public string GetCharacter(int index)
        {
            return _characters[index];
        }

        /// <summary>
        /// Finds the first slot that shows this character and reports whether that slot loads a
        /// different character. A character that is not listed gives false, and later slots with
        /// the same character are not checked.
        /// </summary>
        public bool CheckIsReuseInteraction(string character)
        {
            for (int i = 0; i < _characters.Length; i++)
            {
                if (character == _characters[i])
                {
                    return _characters[i] != _loadCharacters[i];
                }
            }

            return false;
        }

        /// <summary>
        /// Drops the references to the loaded prefabs and textures. The two string arrays are left
        /// as they are.
        /// </summary>
        protected override void OnRemoved()
        {
            _interactionBookPages = null;
            if (_interactionPres != null)
            {
                for (int i = 0; i < _interactionPres.Length; i++)
                {
                    _interactionPres[i] = null;
                }

                _interactionPres = null;
            }
        }
    }
}
