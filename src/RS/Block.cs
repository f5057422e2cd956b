/*
 * A grid cell that is either a wall or a walkable floor tile for the ball to paint. Its walkable
 * flag picks the material, the layer and the depth. Painting a walkable block through isSplat
 * lowers GameManager's count of blocks left, and the level ends when that count reaches zero.
 */
using ZALVALIX;
using System.Collections.Generic;
using System.Linq;
using Sirenix.OdinInspector;
using UnityEngine;

namespace RS
{
    public class Block : MonoBehaviour
    {
        MeshRenderer _meshRenderer;

        [ZALVALIX.ReadOnly]
        [SerializeField]
        bool _walkable;

        [SerializeField]
        bool _isSplat;

        List<Ball> balls;

        /// <summary>
        /// The renderer is fetched on first use and cached, so the walkable setter also works from
        /// editor buttons.
        /// </summary>
        MeshRenderer meshRenderer { get { if (!_meshRenderer) _meshRenderer = GetComponent<MeshRenderer>(); return _meshRenderer; } }

        public bool walkable
        {
            get
            {
                return _walkable;
            }
            set
            {
                _walkable = value;
                // Walkable blocks show the black material and walls show the white one; ReValidate
                // relies on this pairing.
                meshRenderer.sharedMaterial = !walkable ? GameConfig.instance.baseData.white : GameConfig.instance.baseData.black;
            }
        }

        private void GridView()
        {
            // Runs every frame. Walls sit on the Default layer that Ball's raycast hits, and
            // walkable blocks sit on TransparentFX so the ball passes over them. Walkable blocks
            // are also moved to z equal to zScale rounded, and walls to z 0.
            gameObject.layer = walkable ? LayerMask.NameToLayer("TransparentFX") : LayerMask.NameToLayer("Default");
            transform.localPosition = new Vector3(Mathf.RoundToInt(transform.localPosition.x), Mathf.RoundToInt(transform.localPosition.y), Mathf.RoundToInt(!walkable ? 0f : GameConfig.instance.baseData.zScale));
        }

        public bool isSplat
        {
            get
            {
                return _isSplat;
            }
            set
            {
                // Only a change has an effect, so painting an already painted block never lowers
                // the counter twice.
                if (_isSplat == value) return;
                _isSplat = value;
                if (_isSplat)
                {
                    // Disabling the collider keeps painted blocks out of later overlap checks.
                    GetComponent<BoxCollider>().enabled = false;
                    Singleton<GameManager>.instance.splatAvaiable--;
                    
                    meshRenderer.material = GameConfig.instance.baseData.splat;
                    meshRenderer.material.color = Singleton<GameManager>.instance.color;
                }
            }
        }

        void Start()
        {
            if (!Application.isPlaying) return;
            if (walkable) transform.localScale = Vector3.one.set(null, null, GameConfig.instance.baseData.zScale) * GameConfig.instance.baseData.scaleRaito;
            balls = FindObjectsOfType<Ball>().ToList();
            isSplat = false;
            var material = walkable ? GameConfig.instance.baseData.black : GameConfig.instance.baseData.white;

            // Each block gets its own copy of the material, so tinting one block does not change
            // the others.
            material = new Material(material);
            GetComponent<MeshRenderer>().material = material;
            
            if (walkable)
            {
                // Each walkable block adds one to the count that painting later lowers.
                Singleton<GameManager>.instance.splatAvaiable++;
            }
        }

        [Button]
        void Switch()
        {
            walkable = !walkable;
        }

        void Update()
        {
            GridView();
        }
    }
}
