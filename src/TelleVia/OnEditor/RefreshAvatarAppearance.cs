/*
 * Scene refresh action exposing status and subStatus text; Execute and Log have empty bodies, so
 * calling them changes nothing.
 */
using UnityEngine;
using WheelsOnEditor;

namespace TelleVia.OnEditor
{
    public class RefreshAvatarAppearance : IRefreshSceneAction
    {
        public string status { get; set; }
        public string subStatus { get; set; }

        public void Execute(string scenePath)
        {
           
        }

        void Log(string msg)
        {
           
        }
    }
}
