/*
 * Holds an id, a TcpInteraction error code and a list of response strings for one command.
 */
using System.Collections.Generic;
using UnityEngine;

namespace EvdaVan.MobileSnapSHOT
{
    public class Command
    {

        private int id;
        private TcpInteraction.ErrorCode errorCode;
        private List<string> responses;

        public Command()
        {
        }
    }
}
