/*
 * Defines the loggable game actions and an extension method that turns each one into a fixed
 * Spanish label for the game log. Callers write value.GetString(), and the switch gives every
 * declared member its own label. Any value outside the declared members, such as a cast integer,
 * falls through to a placeholder string.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Enum_Log
{
    /// <summary>
    /// Member order sets the underlying integers (Entrada_Escenario is 0, Boton_Incorrecto is 13),
    /// so inserting a member renumbers every member after it.
    /// </summary>
    public enum Acciones_Log
    {
        Entrada_Escenario,
        Juego_Pausa,
        Juego_Reaunudado,
        Salida_Juego,
        Objeto_Inventario_Pulsado,
        Entrada_Dinamica,
        Comienzo_Grabacion,
        Grabacion_Correcta,
        Grabacion_Incorrecta,
        Fin_Grabacion,
        Click_Altavoz,
        Salida_Dinamica,
        Boton_Correcto,
        Boton_Incorrecto
    }

    public static class Acciones_Log_String
    {
        public static string GetString(this Acciones_Log al)
        {
            switch (al)
            {
                case Acciones_Log.Entrada_Escenario:
                    return "Entrada en el escenario";
                case Acciones_Log.Juego_Pausa:
                    return "Juego en pausa";
                case Acciones_Log.Juego_Reaunudado:
                    return "Juego reaunudado";
                case Acciones_Log.Salida_Juego:
                    return "Salida del juego";
                case Acciones_Log.Objeto_Inventario_Pulsado:
                    return "Objeto del inventario pulsado";
                case Acciones_Log.Entrada_Dinamica:
                    return "Entrada en la dinamica";
                case Acciones_Log.Comienzo_Grabacion:
                    return "Comienzo de la grabacion";
                case Acciones_Log.Grabacion_Correcta:
                    return "Grabacion correcta";
                case Acciones_Log.Grabacion_Incorrecta:
                    return "Grabacion incorrecta";
                case Acciones_Log.Fin_Grabacion:
                    return "Fin de la grabacion";
                case Acciones_Log.Click_Altavoz:
                    return "Click en el altavoz";
                case Acciones_Log.Salida_Dinamica:
                    return "Salida de la dinamica";
                case Acciones_Log.Boton_Correcto:
                    return "Boton correcto";
                case Acciones_Log.Boton_Incorrecto:
                    return "Boton incorrecto";
            }
            // Reached only for undeclared values such as (Acciones_Log)99, because every declared
            // member returns inside the switch.
            return "NINGUN VALOR DADO";
        }
    }
}
