/*
 * Draws a minimap with immediate-mode GUI. The background square is RadarSize pixels wide, 50 px
 * from the top and right screen edges. Each object carrying one of the configured tags gets a 2×2
 * blip placed by its offset from centerObject, rotated by that object's yaw. Tags are searched
 * again on every OnGUI call.
 */
using System;
using UnityEngine;

namespace VELVADOR.NFS
{
    public class Radar : MonoBehaviour
    {
        public Texture radarBG;
        public Transform centerObject;
        public RComp[] RadaObjects;
        private Vector2 mapCenter;
        public float mapScale = 0.3f;
        public float RadarSize = 150f;
        public float maxDist = 200f;

        private void drawBlip(GameObject go, Texture aTexture)
        {
            Vector3 centerPosition = this.centerObject.position;
            Vector3 targetPosition = go.transform.position;
            float distance = Vector3.Distance(centerPosition, targetPosition);
            float deltaX = centerPosition.x - targetPosition.x;
            float deltaZ = centerPosition.z - targetPosition.z;
            // The bearing to the target minus 270° and minus centerObject's Y angle, so the blips
            // turn with the centre object.
            float angle = (((Mathf.Atan2(deltaX, deltaZ) * Mathf.Rad2Deg) - 270f) - this.centerObject.eulerAngles.y) * Mathf.Deg2Rad;
            float x = distance * Mathf.Cos(angle);
            float y = distance * Mathf.Sin(angle);
            x *= this.mapScale;
            y *= this.mapScale;
            // mapScale converts world units to pixels, so 100 units × 0.3 puts a blip 30 px from
            // the centre. With the defaults, maxDist 200 × 0.3 gives at most 60 px, inside the 75
            // px half-width of a 150 px radar.
            if (distance <= this.maxDist)
            {
                GUI.DrawTexture(new Rect(this.mapCenter.x + x, this.mapCenter.y + y, 2f, 2f), aTexture);
            }
        }

        public void OnGUI()
        {
            if (this.centerObject)
            {
                Rect position = new Rect((Screen.width - 50) - this.RadarSize, 50f, this.RadarSize, this.RadarSize);
                GUI.DrawTexture(position, this.radarBG, ScaleMode.StretchToFill);
                // Centre of the square; for example, Screen.width 1920 and RadarSize 150 give
                // (1795, 125).
                this.mapCenter = new Vector2((Screen.width - 50) - (this.RadarSize / 2f), 50f + (this.RadarSize / 2f));
                foreach (RComp comp in this.RadaObjects)
                {
                    GameObject[] taggedObjects = GameObject.FindGameObjectsWithTag(comp.TagName);
                    foreach (GameObject taggedObject in taggedObjects)
                    {
                        this.drawBlip(taggedObject, comp.OnRadar);
                    }
                }
            }
        }

        [Serializable]
        public class RComp
        {
            public Texture OnRadar;
            public string TagName;
        }
    }
}
