/*
 * Initializes AutoMapper's static Mapper with a configuration that registers no maps.
 */
using AutoMapper;

namespace Com.ZenmeTro.Service
{
    public static class ServiceAutoMapperConfig
    {
        public static void SetConfiguration()
        {
            Mapper.Initialize(cfg =>
            {
            });
        }
    }
}
