/*
 * Scene prop function that adds nothing to ClientScenePropFunction's behaviour.
 */
using GameModel.Data;
using System.Json;
using UnityEngine;

namespace Proto.GameModel
{
    public class VariableAppearance : ClientScenePropFunction
    {

    }
}
